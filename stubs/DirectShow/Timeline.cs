// Stand-in for DirectShow Editing Services' timeline (AMTimeline) and XML reader (Xml2Dex): an XTL file becomes
// audio groups of clips (source, timeline start/stop, media start) with Volume-effect envelopes. File names are
// taken as Windows takes them, with backslashes as folder separators.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml;

namespace Zalnodor.Music.File
{
	/// <summary>One clip: a span of a source file placed on the timeline, with its volume envelope.</summary>
	internal class TimelineClip
	{
		public string Source;
		public double Start, Stop, MediaStart;
		public readonly List<VolumeEffect> Effects = new List<VolumeEffect>();

		/// <summary>Gain at a time relative to the clip's start: the product of the envelopes covering it.</summary>
		public double Gain(double t)
		{
			double gain = 1.0;
			foreach (VolumeEffect e in Effects)
			{
				if (t >= e.Start && t <= e.Stop)
					gain *= e.ValueAt(t - e.Start);
			}
			return gain;
		}
	}

	/// <summary>The DES Volume effect: its "Vol" parameter, a start value then jump (at) or linear points.</summary>
	internal class VolumeEffect
	{
		public static readonly Guid Clsid = new Guid("036A9790-C153-11D2-9EF7-006008039E37");

		public double Start, Stop;
		public double ParamStart;
		public double ParamValue = 1.0;
		public readonly List<double> Times = new List<double>();
		public readonly List<double> Values = new List<double>();
		public readonly List<bool> Linear = new List<bool>();

		/// <summary>Value at a time relative to the effect's start.</summary>
		public double ValueAt(double t)
		{
			if (t < ParamStart)
				return 1.0;
			double prevT = ParamStart, prevV = ParamValue;
			for (int i = 0; i < Times.Count; i++)
			{
				if (t < Times[i])
				{
					if (Linear[i] && Times[i] > prevT)
						return prevV + (Values[i] - prevV) * (t - prevT) / (Times[i] - prevT);
					return prevV;
				}
				prevT = Times[i];
				prevV = Values[i];
			}
			return prevV;
		}
	}

	/// <summary>An audio group: its clips from all tracks, mixed at the group's sampling rate.</summary>
	internal class TimelineGroup
	{
		public int SamplingRate = 44100;
		public readonly List<TimelineClip> Clips = new List<TimelineClip>();

		public double Length
		{
			get
			{
				double length = 0;
				foreach (TimelineClip c in Clips)
					length = Math.Max(length, c.Stop);
				return length;
			}
		}
	}

	public class AMTimelineClass : IAMTimeline
	{
		internal readonly List<TimelineGroup> Groups = new List<TimelineGroup>();

		public void GetGroupCount(ref int pCount)
		{
			pCount = Groups.Count;
		}

		internal static Exception NotCalled()
		{
			return new NotSupportedException("Not part of the DirectShow stand-in.");
		}

		/// <summary>A file name as Windows takes it: a backslash separates folders as a slash does.</summary>
		internal static string FilePath(string name)
		{
			return name.Replace('\\', System.IO.Path.DirectorySeparatorChar);
		}

		#region IAMTimeline members the program does not call
		/// <summary>
		/// Each member below throws NotSupportedException instead of editing the timeline as
		/// AMTimeline does.
		/// </summary>
		void IAMTimeline.CreateEmptyNode(out IAMTimelineObj ppObj, TIMELINE_MAJOR_TYPE type) { throw NotCalled(); }
		void IAMTimeline.AddGroup(IAMTimelineObj pGroup) { throw NotCalled(); }
		void IAMTimeline.RemGroupFromList(IAMTimelineObj pGroup) { throw NotCalled(); }
		void IAMTimeline.GetGroup(out IAMTimelineObj ppGroup, int WhichGroup) { throw NotCalled(); }
		void IAMTimeline.ClearAllGroups() { throw NotCalled(); }
		void IAMTimeline.GetInsertMode(ref int pMode) { throw NotCalled(); }
		void IAMTimeline.SetInsertMode(int Mode) { throw NotCalled(); }
		void IAMTimeline.EnableTransitions(int fEnabled) { throw NotCalled(); }
		void IAMTimeline.TransitionsEnabled(ref int pfEnabled) { throw NotCalled(); }
		void IAMTimeline.EnableEffects(int fEnabled) { throw NotCalled(); }
		void IAMTimeline.EffectsEnabled(ref int pfEnabled) { throw NotCalled(); }
		void IAMTimeline.SetInterestRange(long Start, long Stop) { throw NotCalled(); }
		void IAMTimeline.GetDuration(ref long pDuration) { throw NotCalled(); }
		void IAMTimeline.GetDuration2(ref double pDuration) { throw NotCalled(); }
		void IAMTimeline.SetDefaultFPS(double FPS) { throw NotCalled(); }
		void IAMTimeline.GetDefaultFPS(ref double pFPS) { throw NotCalled(); }
		void IAMTimeline.IsDirty(ref int pDirty) { throw NotCalled(); }
		void IAMTimeline.GetDirtyRange(ref long pStart, ref long pStop) { throw NotCalled(); }
		void IAMTimeline.GetCountOfType(int Group, ref int pVal, ref int pValWithComps, TIMELINE_MAJOR_TYPE MajorType) { throw NotCalled(); }
		void IAMTimeline.ValidateSourceNames(int ValidateFlags, IMediaLocator pOverride, int NotifyEventHandle) { throw NotCalled(); }
		void IAMTimeline.SetDefaultTransition(ref Guid pGuid) { throw NotCalled(); }
		void IAMTimeline.GetDefaultTransition(ref Guid pGuid) { throw NotCalled(); }
		void IAMTimeline.SetDefaultEffect(ref Guid pGuid) { throw NotCalled(); }
		void IAMTimeline.GetDefaultEffect(ref Guid pGuid) { throw NotCalled(); }
		void IAMTimeline.SetDefaultTransitionB(string pGuid) { throw NotCalled(); }
		string IAMTimeline.GetDefaultTransitionB() { throw NotCalled(); }
		void IAMTimeline.SetDefaultEffectB(string pGuid) { throw NotCalled(); }
		string IAMTimeline.GetDefaultEffectB() { throw NotCalled(); }
		#endregion
	}

	public class Xml2DexClass : IXml2Dex
	{
		/// <summary>Reads an XTL file into the timeline: each audio group with the clips of all its tracks.</summary>
		public void ReadXMLFile(object pTimeline, string XMLName)
		{
			AMTimelineClass timeline = pTimeline as AMTimelineClass;
			if (timeline == null)
				throw new InvalidCastException("Not a timeline.");
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(AMTimelineClass.FilePath(XMLName));
			foreach (XmlElement g in doc.SelectNodes("timeline/group"))
			{
				// Video groups are rejected here, while Xml2Dex reads them as well.
				if (g.GetAttribute("type") != "audio")
					throw new COMException("Only audio groups can be rendered.", unchecked((int)0x80004001));
				TimelineGroup group = new TimelineGroup();
				if (g.HasAttribute("samplingrate"))
					group.SamplingRate = int.Parse(g.GetAttribute("samplingrate"), CultureInfo.InvariantCulture);
				// Only clip elements directly under a track are read, so transitions and
				// compositions are skipped, unlike Xml2Dex, which builds them into the timeline.
				foreach (XmlElement c in g.SelectNodes("track/clip"))
				{
					TimelineClip clip = new TimelineClip();
					clip.Source = AMTimelineClass.FilePath(c.GetAttribute("src"));
					clip.Start = Time(c.GetAttribute("start"));
					clip.Stop = Time(c.GetAttribute("stop"));
					// mstop is never read, so a clip always plays its media at normal speed from
					// mstart, whereas in DES a media span longer or shorter than the clip's
					// timeline span changes its playback rate.
					clip.MediaStart = c.HasAttribute("mstart") ? Time(c.GetAttribute("mstart")) : 0;
					foreach (XmlElement e in c.SelectNodes("effect"))
						clip.Effects.Add(ReadEffect(e));
					group.Clips.Add(clip);
				}
				timeline.Groups.Add(group);
			}
		}

		private static VolumeEffect ReadEffect(XmlElement e)
		{
			// Any effect other than Volume throws here, whereas Xml2Dex accepts other effects too.
			if (new Guid(e.GetAttribute("clsid")) != VolumeEffect.Clsid)
				throw new COMException("Unknown effect " + e.GetAttribute("clsid"), unchecked((int)0x80040154));
			VolumeEffect effect = new VolumeEffect();
			effect.Start = Time(e.GetAttribute("start"));
			effect.Stop = Time(e.GetAttribute("stop"));
			foreach (XmlElement p in e.SelectNodes("param"))
			{
				if (p.GetAttribute("name") != "Vol")
					continue;
				effect.ParamStart = p.HasAttribute("start") ? Time(p.GetAttribute("start")) : 0;
				effect.ParamValue = double.Parse(p.GetAttribute("value"), CultureInfo.InvariantCulture);
				foreach (XmlNode n in p.ChildNodes)
				{
					XmlElement point = n as XmlElement;
					if (point == null || (point.Name != "linear" && point.Name != "at"))
						continue;
					effect.Times.Add(Time(point.GetAttribute("time")));
					effect.Values.Add(double.Parse(point.GetAttribute("value"), CultureInfo.InvariantCulture));
					effect.Linear.Add(point.Name == "linear");
				}
			}
			return effect;
		}

		/// <summary>XTL times: "h:mm:ss[.fraction]" or seconds.</summary>
		private static double Time(string text)
		{
			if (text.IndexOf(':') >= 0)
				return TimeSpan.Parse(text, CultureInfo.InvariantCulture).TotalSeconds;
			return double.Parse(text, CultureInfo.InvariantCulture);
		}

		#region IXml2Dex members the program does not call
		void IXml2Dex.CreateGraphFromFile(out object ppGraph, object pTimeline, string Filename) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.WriteGrfFile(object pGraph, string Filename) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.WriteXMLFile(object pTimeline, string Filename) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.Delete(object pTimeline, double dStart, double dEnd) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.WriteXMLPart(object pTimeline, double dStart, double dEnd, string Filename) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.PasteXMLFile(object pTimeline, double dStart, string Filename) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.CopyXML(object pTimeline, double dStart, double dEnd) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.PasteXML(object pTimeline, double dStart) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.Reset() { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.ReadXML(object pTimeline, object pxml) { throw AMTimelineClass.NotCalled(); }
		void IXml2Dex.WriteXML(object pTimeline, ref string pbstrXML) { throw AMTimelineClass.NotCalled(); }
		#endregion
	}
}
