namespace Galdevia.ClientServices.Media
{
   /// <summary>
   /// Base for microphone and speaker devices. Equality needs the same runtime type, GUID and name,
   /// so a microphone and a speaker that report the same GUID and name are never equal.
   /// </summary>
   public class AudioDevice : System.IDisposable
   {
      // Members
      string deviceName;
      string deviceGUID;
      bool builtIn;
      bool defaultConsole = false;
      bool defaultCommunications = false;
      bool defaultMultimedia = false;

      /// <summary>
      /// The device's GUID, this is set by the operating system. Note that the hardware 
      /// drivers are responsible for prodecing a unique GUID, some vendors produce devices
      /// that have identical GUIDs, this results in the operating system treating these devices 
      /// as if they were only one device
      /// </summary>
      public string GUID
      {
          get
         {
            return deviceGUID;
         }
      }
      /// <summary>
      /// The name of the device
      /// </summary>
      public string Name
      {
         get
         {
            return deviceName;
         }
      }
      /// <summary>
      /// To check whether the current device is the default console device
      /// </summary>
      public bool isDefaultConsoleDevice
      {
         get
         {
            // These role properties read flags held on the object; they do not query the system on
            // each call.
            return isDefaultForRole(Role.Console);
         }
      }
      /// <summary>
      /// To check whether the current device is the default communication device
      /// </summary>
      public bool isDefaultCommunicationsDevice
      {
         get
         {
            return isDefaultForRole(Role.Communications);
         }
      }
      /// <summary>
      /// To check whether the current device is the default multimedia device
      /// </summary>
      public bool isDefaultMultimediaDevice
      {
         get
         {
            return isDefaultForRole(Role.Multimedia);
         }
      }
      /// <summary>
      /// To check whether the current device is a built-in device.
      /// Note: false = external device; true= internal built in device
      /// </summary>
      public bool isBuiltIn
      {
         get
         {
            return builtIn;
         }
      }
      /// <summary>
      /// Evaluates object equality. SpeakerDevice and MicrophoneDevice are equal if their name and GUID values are equal.
      /// </summary>
      /// <param name="obj">object to compare to.</param>
      /// <returns>true if object are equal, false otherwise.</returns>
      public override bool Equals(object obj)
      {
         bool bIsEqual = false;

         // The exact type test means a derived instance never equals an instance of a different
         // derived type, even with matching fields.
         if (obj != null && GetType() == obj.GetType())
         {
            AudioDevice device = (AudioDevice)obj;

            bIsEqual = deviceGUID == device.deviceGUID &&
                     deviceName == device.deviceName;
         }

         return bIsEqual;
      }
      /// <summary>
      /// To check whether the current device has default roles that are the same as the device parameter
      /// </summary>
      /// <param name="device">Device which will act as the comparison parameter</param>
      /// <returns>Returns true if the current device has the same roles as the device parameter</returns>
      internal bool HasSameRoles(AudioDevice device)
      {
         return (isDefaultForRole(Role.Console) == device.isDefaultForRole(Role.Console)) &&
               (isDefaultForRole(Role.Communications) == device.isDefaultForRole(Role.Communications)) &&
               (isDefaultForRole(Role.Multimedia) == device.isDefaultForRole(Role.Multimedia));
      }
      // Protected Methods

      protected AudioDevice()
      {
         // Name and GUID start as null. Two unset devices of the same type therefore compare
         // equal, because null == null for strings.
         deviceName = null;
         deviceGUID = null;
         builtIn = false;
      }
      /// <summary>
      /// Creates a device as the engine reports it
      /// </summary>
      /// <param name="name">The device's name</param>
      /// <param name="guid">The device's GUID</param>
      /// <param name="isBuiltIn">True for a built-in device</param>
      /// <param name="isDefaultConsole">True when it is the default console device</param>
      /// <param name="isDefaultCommunications">True when it is the default communications device</param>
      /// <param name="isDefaultMultimedia">True when it is the default multimedia device</param>
      internal AudioDevice(string name, string guid, bool isBuiltIn, bool isDefaultConsole, bool isDefaultCommunications, bool isDefaultMultimedia)
      {
         deviceName = name;
         deviceGUID = guid;
         builtIn = isBuiltIn;
         defaultConsole = isDefaultConsole;
         defaultCommunications = isDefaultCommunications;
         defaultMultimedia = isDefaultMultimedia;
      }
      /// <summary>
      /// Reads an engine string (UTF-8 characters in a std::string)
      /// </summary>
      internal static unsafe string FromEngineString(StdString* value)
      {
         return new string(Module1.GetStringChars(value), 0, (int)Module1.GetStringLength(value), System.Text.Encoding.UTF8);
      }
      /// <summary>
      /// Gets a boolean value whether the current device is the default device for the specified device role.
      /// </summary>
      /// <param name="role">The device's role: undefined, console, communications, multimedia.</param>
      /// <returns>True if the device is the default device for the role specified</returns>
      protected bool isDefaultForRole(Role role)
      {
         bool isDefault = false;

         // Role.Undefined, and any value cast outside the enum, falls through to the default case
         // and reports false.
         switch (role)
         {
            case Role.Console:
               isDefault = defaultConsole;
               break;
            case Role.Communications:
               isDefault = defaultCommunications;
               break;
            case Role.Multimedia:
               isDefault = defaultMultimedia;
               break;
            default:
               break;
         }

         return isDefault;
      }
      /// <summary>
      /// Gets a boolean value whether the current device is built in.
      /// </summary>
      /// <returns>True when the device is a built-in device, false otherwise</returns>
      protected bool isBuiltInDevice()
      {
         return builtIn;
      }
      // Destructor (IDisposable.Dispose)

      [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
      protected virtual void Dispose(bool bDisposing)
      {
      }
      public void Dispose()
      {
         Dispose(true);
         // The base releases nothing itself. Derived types do their release in Dispose(bool), and
         // suppressing finalization keeps a derived finalizer from repeating it.
         System.GC.SuppressFinalize(this);
      }
      // Nested Types

      public enum Role
      {
         Undefined,
         Console,
         Communications,
         Multimedia
      }
   }
}
