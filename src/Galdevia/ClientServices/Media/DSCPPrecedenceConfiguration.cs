using System.Runtime.InteropServices;

namespace Galdevia.ClientServices.Media
{
    /// <summary>
    /// Provides information about default DSCPPrecedence configuration.
    /// </summary>
    public class DSCPPrecedenceConfiguration
    {
        /// <summary>
        /// Gets default configuration for provided media type.
        /// </summary>
        /// <param name="type">Media type.</param>
        /// <returns>Default configuration for custom DSCP Precedence.</returns>
        public static DSCPPrecedenceConfiguration GetDefaultConfig(DSCPPrecedenceType type)
        {
            // Only Audio and Video have defaults; any other type returns null, so callers must
            // check the result.
            switch (type)
            {
                case DSCPPrecedenceType.Audio:
                    return new DSCPPrecedenceConfiguration(46);
                case DSCPPrecedenceType.Video:
                    return new DSCPPrecedenceConfiguration(34);
            }
            return null;
        }

        /// <summary>
        /// The same value is applied to all five precedence levels.
        /// </summary>
        internal DSCPPrecedenceConfiguration(int dscp) :
            this(dscp, dscp, dscp, dscp, dscp)
        {
        }

        /// <summary>
        /// Constructor that allows user to set full custom DSCP Precedence.
        /// </summary>
        public DSCPPrecedenceConfiguration(
            int dscpRoutine, 
            int dscpPriority,
            int dscpImmediate,
            int dscpFlash,
            int dscpFlashOverride)
        {
            DscpRoutine = dscpRoutine;
            DscpPriority = dscpPriority;
            DscpImmediate = dscpImmediate;
            DscpFlash = dscpFlash;
            DscpFlashOverride = dscpFlashOverride;
        }

        /// <summary>
        /// Custom DSCP Precedence for Routine priority.
        /// </summary>
        public int DscpRoutine { get; set; }

        /// <summary>
        /// Custom DSCP Precedence for Priority priority.
        /// </summary>
        public int DscpPriority { get; set; }

        /// <summary>
        /// Custom DSCP Precedence for Immediate priority.
        /// </summary>
        public int DscpImmediate { get; set; }
        
        /// <summary>
        /// Custom DSCP Precedence for Flash priority.
        /// </summary>
        public int DscpFlash { get; set; }

        /// <summary>
        /// Custom DSCP Precedence for FlashOverride priority.
        /// </summary>
        public int DscpFlashOverride { get; set; }

        [return: MarshalAs(UnmanagedType.I1)]
        public override bool Equals(object obj)
        {
            var that = obj as DSCPPrecedenceConfiguration;

            if (that == null) return false;

            // The reference check is a shortcut for the same instance; the field comparison below
            // gives the same result.
            if (this == that) return true;

            // Equal only when all five values match.
            if ((this.DscpRoutine == that.DscpRoutine) &&
                (this.DscpPriority == that.DscpPriority) &&
                (this.DscpImmediate == that.DscpImmediate) &&
                (this.DscpFlash == that.DscpFlash) &&
                (this.DscpFlashOverride == that.DscpFlashOverride))
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return (((DscpRoutine * 31 + DscpPriority) * 31 + DscpImmediate) * 31 + DscpFlash) * 31 + DscpFlashOverride;
        }
    }
}
