using System;
using System.Runtime.InteropServices;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Interface for playing audio from a file or an audio tone.
    /// </summary>
    public interface AudioFilePlayer
    {
        /// <summary>
        /// Set the tone to be played.
        /// </summary>
        /// <param name="tone"> The tone that will be played. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setTone(AudioTone tone);

        /// <summary>
        /// Get the tone to be played.
        /// </summary>
        /// <returns> The tone to be played. </returns>
        AudioTone getTone();

        /// <summary>
        /// Set the file to be played.
        /// </summary>
        /// <param name="file"> The file that contains audio data that will be played. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setFile(String file);

        /// <summary>
        /// Get the file to be played.
        /// </summary>
        /// <returns> The file to be played. </returns>
        String getFile();

        /// <summary>
        /// Set the player to play from the beginning if reaching the end of the stream.
        /// </summary>
        /// <param name="loop"> If true, the engine will play the audio data in loop. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setLoop([MarshalAs(UnmanagedType.U1)]bool loop);

        /// <summary>
        /// Tell whether the player is playing in loop mode.
        /// </summary>
        /// <returns> Whether the player is playing the audio data in loop mode or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool isLoop();

        /// <summary>
        /// Set the time to play in milliseconds.
        /// </summary>
        /// <param name="duration"> The amount of time the player will play the audio data in ms. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setDuration(int duration);

        /// <summary>
        /// Get the play time.
        /// </summary>
        /// <returns> The play time in ms. </returns>
        int getDuration();

        /// <summary>
        /// Set the renderer volume.
        /// </summary>
        /// <param name="gain"> The volume level of the renderer. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setGain(int gain);

        /// <summary>
        /// Get the renderer volume.
        /// </summary>
        /// <returns> The renderer volume. </returns>
        int getGain();

        /// <summary>
        /// Specify whether to use the speaker output or not.
        /// </summary>
        /// <param name="useSpeaker"> If true, the speaker output will be enabled. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setUseSpeaker([MarshalAs(UnmanagedType.U1)]bool useSpeaker);
        
        /// <summary>
        /// Check whether the speaker output is used or not.
        /// </summary>
        /// <returns> Whether the speaker output is used or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool isUsingSpeaker();

        /// <summary>
        /// Specify whether to use the stream for mixing or not.
        /// </summary>
        /// <param name="useStream"> If true, the player will feed its data into the input of AudioStream. </param>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool setUseStream([MarshalAs(UnmanagedType.U1)]bool useStream);

        /// <summary>
        /// Check whether the stream is used or not.
        /// </summary>
        /// <returns> Whether the stream is used or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool isUsingStream();

        /// <summary>
        /// Start the playing session.
        /// </summary>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool startPlaying();

        /// <summary>
        /// Stop the playing session.
        /// </summary>
        /// <returns> Whether the method is successful or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool stopPlaying();

        /// <summary>
        /// Check whether the player is playing or not.
        /// </summary>
        /// <returns> If true, the player is playing. </returns>
        [return : MarshalAs(UnmanagedType.U1)] 
        bool isPlaying();
    }
}
