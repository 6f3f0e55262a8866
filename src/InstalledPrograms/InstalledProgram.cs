namespace InstalledPrograms
{
    using Microsoft.Win32;
    using System.Drawing;
    /// <summary>
    /// Pairs a registry key with the match score that found it, plus an optional icon.
    /// </summary>
    internal class InstalledProgram
    {

        int score;

        RegistryKey registryKey;

        public int GetScore()
        {
            return this.score;
        }

        public void SetScore(int value)
        {
            this.score = value;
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
        /// The score of a matched program is its shared-word count from ProgramFinder, plus any
        /// icon bonus.
        /// </summary>
        public InstalledProgram(int score, RegistryKey key)
        {
            SetScore(score);
            SetRegistryKey(key);
        }
    }
}
