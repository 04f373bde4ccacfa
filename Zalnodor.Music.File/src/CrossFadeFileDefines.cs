/*
 * Fixed limits and default values held as const fields, which C# copies into every caller when
 * compiling.
 */
namespace Zalnodor.Music.File
{
    public class CrossFadeFileDefines
    {
        public const int MaxTotalTime = 4800;                      // 最大合計再生時間
        public const int MaxSongs = 999;                           // 最大ソング数
        public const int DefaultOverlapTime = 10;                  // オーバラップ時間の初期値
        public const int DefaultBitrate = 128;                     // ビットレートの初期値
    }
}
