 /*
  * Declares interfaces for settings controls. Each control exposes a Windows Forms control,
  * applies or sets its initial values, and offers a ConfigChange event; the two derived interfaces
  * add a wave format or an audio writer config to edit.
  */
 namespace Yeti.MMedia {
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.ComponentModel;
	using WaveLib;

	// Interfaces

	public interface IConfigControl {
		void DoApply();
		void DoSetInitialValues();

		[Browsable(false)]
		Control ConfigControl {get;}

		[Browsable(false)]
		string ControlName {get;}

		event EventHandler ConfigChange;
	}

	public interface IEditFormat : IConfigControl {
		[Browsable(false)]
		WaveFormat Format {get;set;}
	} // interface IEditFormat

	public interface IEditAudioWriterConfig : IConfigControl {
		[Browsable(false)]
		AudioWriterConfig Config {get;set;}
	} // interface IEditAudioWriterConfig
} // namespace Yeti.MMedia
