namespace Yeti.Sys {
    /// <summary>
    /// Members are not in numeric order. Callers pass the value itself, and SimpleBeep uses -1
    /// outside the flag values.
    /// </summary>
    public enum BeepType 
	{
		SimpleBeep = -1,
		// Summary:
		//     Specifies a simple Beep.
		SystemAsterisk = 0x00000040,
		// Summary:
		//     Specifies the SystemAsterisk sound.
		SystemExclamation = 0x00000030,
		// Summary:
		//     Specifies the SystemExclamation sound.
		SystemHand = 0x00000010,
		// Summary:
		//     Specifies the SystemHand sound.
		SystemQuestion = 0x00000020,
		// Summary:
		//     Specifies the SystemQuestion sound.
		SystemDefault = 0x00000000
		// Summary:
		//     Specifies the SystemDefault sound. 
	} // public enum BeepType 
} // namespace Yeti.Sys
