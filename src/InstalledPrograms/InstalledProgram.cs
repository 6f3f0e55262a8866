namespace InstalledPrograms
{
    using Microsoft.Win32;
    using System.Drawing;
    /// <summary>
    /// Pairs a registry key with the match score that found it, plus an optional icon.
    /// </summary>
    internal class InstalledProgram
    {

        int id;

        RegistryKey registryKey;

        public int GetId()
        {
            return this.id;
        }

        public void SetId(int value)
        {
            this.id = value;
        }

        public Icon ProgramIcon;

        public RegistryKey GetRegistryKey()
        {
            return this.registryKey;
        }

        public void SetRegistryKey(RegistryKey value)
        {
            this.registryKey = value;
        }

        /// <summary>
        /// The first argument is stored as the id, so the id of a matched program holds its
        /// shared-word count from ProgramFinder, not a position or index.
        /// </summary>
        public InstalledProgram(int score, RegistryKey key)
        {
            SetId(score);
            SetRegistryKey(key);
        }
    }
}
