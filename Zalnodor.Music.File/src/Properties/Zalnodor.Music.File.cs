/*
 * Typed, read-only access to the strings in the embedded resource set named
 * Zalnodor.Music.File.Properties.Resources. A single ResourceManager is created on first use and
 * cached in a static field. Every property and GetGenre go through it and pass the shared Culture
 * value; when that value is null, the manager falls back to the calling thread's CurrentUICulture.
 * Each of the 128 Genre_NNN properties reads one fixed key. GetGenre clamps any integer into 0 to
 * 127 and builds the same three-digit key at run time, so both paths return the same string for a
 * given number. A lookup returns null when the key is absent from the resource set.
 */
namespace Zalnodor.Music.File.Properties {
    using System;
    
    
    /// <summary>
    ///   厳密に型指定されたリソース クラスなどを検索するメソッドが用意されています。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使って自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Null until ResourceManager is first read, then holds the one manager that every lookup
        /// shares.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture passed to every lookup; it is null by default, so the manager uses the current
        /// thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Every accessor is static, so this constructor sets nothing and no instance is needed.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on the first read only. The base name must match the embedded resource
                // name, namespace plus class, or lookups fail.
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zalnodor.Music.File.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Returns the value last set, or null if it was never set.
                return resourceCulture;
            }
            set {
                // The field is static, so this changes the culture for all later lookups on every
                // thread; setting null restores the per-thread CurrentUICulture.
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Key Genre_000; GetGenre(0) and any negative argument read it too.
        /// </summary>
        internal static string Genre_000 {
            get {
                return ResourceManager.GetString("Genre_000", resourceCulture);
            }
        }
       
        /// <summary>
        /// Key Genre_001, also reached by GetGenre(1).
        /// </summary>
        internal static string Genre_001 {
            get {
                return ResourceManager.GetString("Genre_001", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_002, also reached by GetGenre(2).
        /// </summary>
        internal static string Genre_002 {
            get {
                return ResourceManager.GetString("Genre_002", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_003, also reached by GetGenre(3).
        /// </summary>
        internal static string Genre_003 {
            get {
                return ResourceManager.GetString("Genre_003", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_004, also reached by GetGenre(4).
        /// </summary>
        internal static string Genre_004 {
            get {
                return ResourceManager.GetString("Genre_004", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_005, also reached by GetGenre(5).
        /// </summary>
        internal static string Genre_005 {
            get {
                return ResourceManager.GetString("Genre_005", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_006, also reached by GetGenre(6).
        /// </summary>
        internal static string Genre_006 {
            get {
                return ResourceManager.GetString("Genre_006", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_007, also reached by GetGenre(7).
        /// </summary>
        internal static string Genre_007 {
            get {
                return ResourceManager.GetString("Genre_007", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_008, also reached by GetGenre(8).
        /// </summary>
        internal static string Genre_008 {
            get {
                return ResourceManager.GetString("Genre_008", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_009, also reached by GetGenre(9).
        /// </summary>
        internal static string Genre_009 {
            get {
                return ResourceManager.GetString("Genre_009", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_010, also reached by GetGenre(10).
        /// </summary>
        internal static string Genre_010 {
            get {
                return ResourceManager.GetString("Genre_010", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_011, also reached by GetGenre(11).
        /// </summary>
        internal static string Genre_011 {
            get {
                return ResourceManager.GetString("Genre_011", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_012, also reached by GetGenre(12).
        /// </summary>
        internal static string Genre_012 {
            get {
                return ResourceManager.GetString("Genre_012", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_013, also reached by GetGenre(13).
        /// </summary>
        internal static string Genre_013 {
            get {
                return ResourceManager.GetString("Genre_013", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_014, also reached by GetGenre(14).
        /// </summary>
        internal static string Genre_014 {
            get {
                return ResourceManager.GetString("Genre_014", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_015, also reached by GetGenre(15).
        /// </summary>
        internal static string Genre_015 {
            get {
                return ResourceManager.GetString("Genre_015", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_016, also reached by GetGenre(16).
        /// </summary>
        internal static string Genre_016 {
            get {
                return ResourceManager.GetString("Genre_016", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_017, also reached by GetGenre(17).
        /// </summary>
        internal static string Genre_017 {
            get {
                return ResourceManager.GetString("Genre_017", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_018, also reached by GetGenre(18).
        /// </summary>
        internal static string Genre_018 {
            get {
                return ResourceManager.GetString("Genre_018", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_019, also reached by GetGenre(19).
        /// </summary>
        internal static string Genre_019 {
            get {
                return ResourceManager.GetString("Genre_019", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_020, also reached by GetGenre(20).
        /// </summary>
        internal static string Genre_020 {
            get {
                return ResourceManager.GetString("Genre_020", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_021, also reached by GetGenre(21).
        /// </summary>
        internal static string Genre_021 {
            get {
                return ResourceManager.GetString("Genre_021", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_022, also reached by GetGenre(22).
        /// </summary>
        internal static string Genre_022 {
            get {
                return ResourceManager.GetString("Genre_022", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_023, also reached by GetGenre(23).
        /// </summary>
        internal static string Genre_023 {
            get {
                return ResourceManager.GetString("Genre_023", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_024, also reached by GetGenre(24).
        /// </summary>
        internal static string Genre_024 {
            get {
                return ResourceManager.GetString("Genre_024", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_025, also reached by GetGenre(25).
        /// </summary>
        internal static string Genre_025 {
            get {
                return ResourceManager.GetString("Genre_025", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_026, also reached by GetGenre(26).
        /// </summary>
        internal static string Genre_026 {
            get {
                return ResourceManager.GetString("Genre_026", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_027, also reached by GetGenre(27).
        /// </summary>
        internal static string Genre_027 {
            get {
                return ResourceManager.GetString("Genre_027", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_028, also reached by GetGenre(28).
        /// </summary>
        internal static string Genre_028 {
            get {
                return ResourceManager.GetString("Genre_028", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_029, also reached by GetGenre(29).
        /// </summary>
        internal static string Genre_029 {
            get {
                return ResourceManager.GetString("Genre_029", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_030, also reached by GetGenre(30).
        /// </summary>
        internal static string Genre_030 {
            get {
                return ResourceManager.GetString("Genre_030", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_031, also reached by GetGenre(31).
        /// </summary>
        internal static string Genre_031 {
            get {
                return ResourceManager.GetString("Genre_031", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_032, also reached by GetGenre(32).
        /// </summary>
        internal static string Genre_032 {
            get {
                return ResourceManager.GetString("Genre_032", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_033, also reached by GetGenre(33).
        /// </summary>
        internal static string Genre_033 {
            get {
                return ResourceManager.GetString("Genre_033", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_034, also reached by GetGenre(34).
        /// </summary>
        internal static string Genre_034 {
            get {
                return ResourceManager.GetString("Genre_034", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_035, also reached by GetGenre(35).
        /// </summary>
        internal static string Genre_035 {
            get {
                return ResourceManager.GetString("Genre_035", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_036, also reached by GetGenre(36).
        /// </summary>
        internal static string Genre_036 {
            get {
                return ResourceManager.GetString("Genre_036", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_037, also reached by GetGenre(37).
        /// </summary>
        internal static string Genre_037 {
            get {
                return ResourceManager.GetString("Genre_037", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_038, also reached by GetGenre(38).
        /// </summary>
        internal static string Genre_038 {
            get {
                return ResourceManager.GetString("Genre_038", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_039, also reached by GetGenre(39).
        /// </summary>
        internal static string Genre_039 {
            get {
                return ResourceManager.GetString("Genre_039", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_040, also reached by GetGenre(40).
        /// </summary>
        internal static string Genre_040 {
            get {
                return ResourceManager.GetString("Genre_040", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_041, also reached by GetGenre(41).
        /// </summary>
        internal static string Genre_041 {
            get {
                return ResourceManager.GetString("Genre_041", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_042, also reached by GetGenre(42).
        /// </summary>
        internal static string Genre_042 {
            get {
                return ResourceManager.GetString("Genre_042", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_043, also reached by GetGenre(43).
        /// </summary>
        internal static string Genre_043 {
            get {
                return ResourceManager.GetString("Genre_043", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_044, also reached by GetGenre(44).
        /// </summary>
        internal static string Genre_044 {
            get {
                return ResourceManager.GetString("Genre_044", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_045, also reached by GetGenre(45).
        /// </summary>
        internal static string Genre_045 {
            get {
                return ResourceManager.GetString("Genre_045", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_046, also reached by GetGenre(46).
        /// </summary>
        internal static string Genre_046 {
            get {
                return ResourceManager.GetString("Genre_046", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_047, also reached by GetGenre(47).
        /// </summary>
        internal static string Genre_047 {
            get {
                return ResourceManager.GetString("Genre_047", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_048, also reached by GetGenre(48).
        /// </summary>
        internal static string Genre_048 {
            get {
                return ResourceManager.GetString("Genre_048", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_049, also reached by GetGenre(49).
        /// </summary>
        internal static string Genre_049 {
            get {
                return ResourceManager.GetString("Genre_049", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_050, also reached by GetGenre(50).
        /// </summary>
        internal static string Genre_050 {
            get {
                return ResourceManager.GetString("Genre_050", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_051, also reached by GetGenre(51).
        /// </summary>
        internal static string Genre_051 {
            get {
                return ResourceManager.GetString("Genre_051", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_052, also reached by GetGenre(52).
        /// </summary>
        internal static string Genre_052 {
            get {
                return ResourceManager.GetString("Genre_052", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_053, also reached by GetGenre(53).
        /// </summary>
        internal static string Genre_053 {
            get {
                return ResourceManager.GetString("Genre_053", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_054, also reached by GetGenre(54).
        /// </summary>
        internal static string Genre_054 {
            get {
                return ResourceManager.GetString("Genre_054", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_055, also reached by GetGenre(55).
        /// </summary>
        internal static string Genre_055 {
            get {
                return ResourceManager.GetString("Genre_055", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_056, also reached by GetGenre(56).
        /// </summary>
        internal static string Genre_056 {
            get {
                return ResourceManager.GetString("Genre_056", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_057, also reached by GetGenre(57).
        /// </summary>
        internal static string Genre_057 {
            get {
                return ResourceManager.GetString("Genre_057", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_058, also reached by GetGenre(58).
        /// </summary>
        internal static string Genre_058 {
            get {
                return ResourceManager.GetString("Genre_058", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_059, also reached by GetGenre(59).
        /// </summary>
        internal static string Genre_059 {
            get {
                return ResourceManager.GetString("Genre_059", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_060, also reached by GetGenre(60).
        /// </summary>
        internal static string Genre_060 {
            get {
                return ResourceManager.GetString("Genre_060", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_061, also reached by GetGenre(61).
        /// </summary>
        internal static string Genre_061 {
            get {
                return ResourceManager.GetString("Genre_061", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_062, also reached by GetGenre(62).
        /// </summary>
        internal static string Genre_062 {
            get {
                return ResourceManager.GetString("Genre_062", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_063, also reached by GetGenre(63).
        /// </summary>
        internal static string Genre_063 {
            get {
                return ResourceManager.GetString("Genre_063", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_064, also reached by GetGenre(64).
        /// </summary>
        internal static string Genre_064 {
            get {
                return ResourceManager.GetString("Genre_064", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_065, also reached by GetGenre(65).
        /// </summary>
        internal static string Genre_065 {
            get {
                return ResourceManager.GetString("Genre_065", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_066, also reached by GetGenre(66).
        /// </summary>
        internal static string Genre_066 {
            get {
                return ResourceManager.GetString("Genre_066", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_067, also reached by GetGenre(67).
        /// </summary>
        internal static string Genre_067 {
            get {
                return ResourceManager.GetString("Genre_067", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_068, also reached by GetGenre(68).
        /// </summary>
        internal static string Genre_068 {
            get {
                return ResourceManager.GetString("Genre_068", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_069, also reached by GetGenre(69).
        /// </summary>
        internal static string Genre_069 {
            get {
                return ResourceManager.GetString("Genre_069", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_070, also reached by GetGenre(70).
        /// </summary>
        internal static string Genre_070 {
            get {
                return ResourceManager.GetString("Genre_070", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_071, also reached by GetGenre(71).
        /// </summary>
        internal static string Genre_071 {
            get {
                return ResourceManager.GetString("Genre_071", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_072, also reached by GetGenre(72).
        /// </summary>
        internal static string Genre_072 {
            get {
                return ResourceManager.GetString("Genre_072", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_073, also reached by GetGenre(73).
        /// </summary>
        internal static string Genre_073 {
            get {
                return ResourceManager.GetString("Genre_073", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_074, also reached by GetGenre(74).
        /// </summary>
        internal static string Genre_074 {
            get {
                return ResourceManager.GetString("Genre_074", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_075, also reached by GetGenre(75).
        /// </summary>
        internal static string Genre_075 {
            get {
                return ResourceManager.GetString("Genre_075", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_076, also reached by GetGenre(76).
        /// </summary>
        internal static string Genre_076 {
            get {
                return ResourceManager.GetString("Genre_076", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_077, also reached by GetGenre(77).
        /// </summary>
        internal static string Genre_077 {
            get {
                return ResourceManager.GetString("Genre_077", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_078, also reached by GetGenre(78).
        /// </summary>
        internal static string Genre_078 {
            get {
                return ResourceManager.GetString("Genre_078", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_079, also reached by GetGenre(79).
        /// </summary>
        internal static string Genre_079 {
            get {
                return ResourceManager.GetString("Genre_079", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_080, also reached by GetGenre(80).
        /// </summary>
        internal static string Genre_080 {
            get {
                return ResourceManager.GetString("Genre_080", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_081, also reached by GetGenre(81).
        /// </summary>
        internal static string Genre_081 {
            get {
                return ResourceManager.GetString("Genre_081", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_082, also reached by GetGenre(82).
        /// </summary>
        internal static string Genre_082 {
            get {
                return ResourceManager.GetString("Genre_082", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_083, also reached by GetGenre(83).
        /// </summary>
        internal static string Genre_083 {
            get {
                return ResourceManager.GetString("Genre_083", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_084, also reached by GetGenre(84).
        /// </summary>
        internal static string Genre_084 {
            get {
                return ResourceManager.GetString("Genre_084", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_085, also reached by GetGenre(85).
        /// </summary>
        internal static string Genre_085 {
            get {
                return ResourceManager.GetString("Genre_085", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_086, also reached by GetGenre(86).
        /// </summary>
        internal static string Genre_086 {
            get {
                return ResourceManager.GetString("Genre_086", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_087, also reached by GetGenre(87).
        /// </summary>
        internal static string Genre_087 {
            get {
                return ResourceManager.GetString("Genre_087", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_088, also reached by GetGenre(88).
        /// </summary>
        internal static string Genre_088 {
            get {
                return ResourceManager.GetString("Genre_088", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_089, also reached by GetGenre(89).
        /// </summary>
        internal static string Genre_089 {
            get {
                return ResourceManager.GetString("Genre_089", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_090, also reached by GetGenre(90).
        /// </summary>
        internal static string Genre_090 {
            get {
                return ResourceManager.GetString("Genre_090", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_091, also reached by GetGenre(91).
        /// </summary>
        internal static string Genre_091 {
            get {
                return ResourceManager.GetString("Genre_091", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_092, also reached by GetGenre(92).
        /// </summary>
        internal static string Genre_092 {
            get {
                return ResourceManager.GetString("Genre_092", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_093, also reached by GetGenre(93).
        /// </summary>
        internal static string Genre_093 {
            get {
                return ResourceManager.GetString("Genre_093", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_094, also reached by GetGenre(94).
        /// </summary>
        internal static string Genre_094 {
            get {
                return ResourceManager.GetString("Genre_094", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_095, also reached by GetGenre(95).
        /// </summary>
        internal static string Genre_095 {
            get {
                return ResourceManager.GetString("Genre_095", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_096, also reached by GetGenre(96).
        /// </summary>
        internal static string Genre_096 {
            get {
                return ResourceManager.GetString("Genre_096", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_097, also reached by GetGenre(97).
        /// </summary>
        internal static string Genre_097 {
            get {
                return ResourceManager.GetString("Genre_097", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_098, also reached by GetGenre(98).
        /// </summary>
        internal static string Genre_098 {
            get {
                return ResourceManager.GetString("Genre_098", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_099, also reached by GetGenre(99).
        /// </summary>
        internal static string Genre_099 {
            get {
                return ResourceManager.GetString("Genre_099", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_100, also reached by GetGenre(100).
        /// </summary>
        internal static string Genre_100 {
            get {
                return ResourceManager.GetString("Genre_100", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_101, also reached by GetGenre(101).
        /// </summary>
        internal static string Genre_101 {
            get {
                return ResourceManager.GetString("Genre_101", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_102, also reached by GetGenre(102).
        /// </summary>
        internal static string Genre_102 {
            get {
                return ResourceManager.GetString("Genre_102", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_103, also reached by GetGenre(103).
        /// </summary>
        internal static string Genre_103 {
            get {
                return ResourceManager.GetString("Genre_103", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_104, also reached by GetGenre(104).
        /// </summary>
        internal static string Genre_104 {
            get {
                return ResourceManager.GetString("Genre_104", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_105, also reached by GetGenre(105).
        /// </summary>
        internal static string Genre_105 {
            get {
                return ResourceManager.GetString("Genre_105", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_106, also reached by GetGenre(106).
        /// </summary>
        internal static string Genre_106 {
            get {
                return ResourceManager.GetString("Genre_106", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_107, also reached by GetGenre(107).
        /// </summary>
        internal static string Genre_107 {
            get {
                return ResourceManager.GetString("Genre_107", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_108, also reached by GetGenre(108).
        /// </summary>
        internal static string Genre_108 {
            get {
                return ResourceManager.GetString("Genre_108", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_109, also reached by GetGenre(109).
        /// </summary>
        internal static string Genre_109 {
            get {
                return ResourceManager.GetString("Genre_109", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_110, also reached by GetGenre(110).
        /// </summary>
        internal static string Genre_110 {
            get {
                return ResourceManager.GetString("Genre_110", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_111, also reached by GetGenre(111).
        /// </summary>
        internal static string Genre_111 {
            get {
                return ResourceManager.GetString("Genre_111", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_112, also reached by GetGenre(112).
        /// </summary>
        internal static string Genre_112 {
            get {
                return ResourceManager.GetString("Genre_112", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_113, also reached by GetGenre(113).
        /// </summary>
        internal static string Genre_113 {
            get {
                return ResourceManager.GetString("Genre_113", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_114, also reached by GetGenre(114).
        /// </summary>
        internal static string Genre_114 {
            get {
                return ResourceManager.GetString("Genre_114", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_115, also reached by GetGenre(115).
        /// </summary>
        internal static string Genre_115 {
            get {
                return ResourceManager.GetString("Genre_115", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_116, also reached by GetGenre(116).
        /// </summary>
        internal static string Genre_116 {
            get {
                return ResourceManager.GetString("Genre_116", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_117, also reached by GetGenre(117).
        /// </summary>
        internal static string Genre_117 {
            get {
                return ResourceManager.GetString("Genre_117", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_118, also reached by GetGenre(118).
        /// </summary>
        internal static string Genre_118 {
            get {
                return ResourceManager.GetString("Genre_118", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_119, also reached by GetGenre(119).
        /// </summary>
        internal static string Genre_119 {
            get {
                return ResourceManager.GetString("Genre_119", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_120, also reached by GetGenre(120).
        /// </summary>
        internal static string Genre_120 {
            get {
                return ResourceManager.GetString("Genre_120", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_121, also reached by GetGenre(121).
        /// </summary>
        internal static string Genre_121 {
            get {
                return ResourceManager.GetString("Genre_121", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_122, also reached by GetGenre(122).
        /// </summary>
        internal static string Genre_122 {
            get {
                return ResourceManager.GetString("Genre_122", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_123, also reached by GetGenre(123).
        /// </summary>
        internal static string Genre_123 {
            get {
                return ResourceManager.GetString("Genre_123", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_124, also reached by GetGenre(124).
        /// </summary>
        internal static string Genre_124 {
            get {
                return ResourceManager.GetString("Genre_124", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_125, also reached by GetGenre(125).
        /// </summary>
        internal static string Genre_125 {
            get {
                return ResourceManager.GetString("Genre_125", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_126, also reached by GetGenre(126).
        /// </summary>
        internal static string Genre_126 {
            get {
                return ResourceManager.GetString("Genre_126", resourceCulture);
            }
        }
        
        /// <summary>
        /// Key Genre_127; GetGenre(127) and any argument above 127 read it too.
        /// </summary>
        internal static string Genre_127 {
            get {
                return ResourceManager.GetString("Genre_127", resourceCulture);
            }
        }

        /// <summary>
        /// Return GENRE string
        /// </summary>
        /// <param name="n">GENRE number</param>
        /// <returns>GENRE string</returns>
        internal static string GetGenre(int n) {
            // Clamps first: GetGenre(-3) uses 0 and GetGenre(300) uses 127, so the key always
            // names one of the 128 properties above and never falls outside the table.
            n = Math.Max(0, Math.Min(127, n));
            // D3 pads the number to three digits: 7 becomes Genre_007, 42 becomes Genre_042 and
            // 127 stays Genre_127, which matches the fixed keys exactly.
            string resource_name = string.Format("Genre_{0:D3}", n);
            // Uses the same cached manager and culture as the properties, so GetGenre(n) returns
            // the same string as the matching Genre_NNN property.
            return ResourceManager.GetString(resource_name, resourceCulture);
        }

    }
}
