/*
 * Exposes a fixed set of Windows Media profile identifiers as static properties, named by profile
 * version and audio bitrate. Each getter builds a new Guid from a constant string on every read.
 * Guid is a value type, so results compare equal by value.
 */
namespace Yeti.WMFSdk
{
    using System;

    /// <summary>
    /// Holds no state; every member is static, so the class is used without creating an instance.
    /// </summary>
    public class WMProfileIds
    {
        public static Guid WMProfile_V70_64Audio
        {
            get
            {
                return new Guid("B29CFFC6-F131-41db-B5E8-99D8B0B945F4");
            }
        }

        public static Guid WMProfile_V70_96Audio
        {
            get
            {
                return new Guid("A9D4B819-16CC-4a59-9F37-693DBB0302D6");
            }
        }

        public static Guid WMProfile_V70_128Audio
        {
            get
            {
                return new Guid("C64CF5DA-DF45-40d3-8027-DE698D68DC66");
            }
        }

        public static Guid WMProfile_V80_32StereoAudio
        {
            get
            {
                return new Guid("60907F9F-B352-47e5-B210-0EF1F47E9F9D");
            }
        }

        public static Guid WMProfile_V80_48StereoAudio
        {
            get
            {
                return new Guid("5EE06BE5-492B-480a-8A8F-12F373ECF9D4");
            }
        }

        public static Guid WMProfile_V80_96StereoAudio
        {
            get
            {
                return new Guid("1FC81930-61F2-436f-9D33-349F2A1C0F10");
            }
        }

        public static Guid WMProfile_V80_128StereoAudio
        {
            get
            {
                return new Guid("407B9450-8BDC-4ee5-88B8-6F527BD941F2");
            }
        }
    }
}
