using System;

namespace SelmeTor
{
    //This will contain all Windows Registry key values required by our package installer.

    public class RegistryType
    {
        /// <summary>
        /// One registry value the installer checks; ActionOnCheckFailure says what to do when the
        /// check fails.
        /// </summary>
        public String RegistryKey;

        public String ValueName;

        public String ValueData;

        public int ActionOnCheckFailure;
    }

    /// <summary>
    /// An exit code the package's process is expected to return.
    /// </summary>
    public class ProcessExitCode
    {
        public int ExitCodeValue;

        public int ActionOnCheckFailure;
    }

    public class FileInformation
    {
        public String filename;
    }
}
