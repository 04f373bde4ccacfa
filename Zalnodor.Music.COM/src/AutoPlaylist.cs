/*
 * Builds a playlist of song IDs with a native playlist engine reached by P/Invoke.
 * CreateAutoPlaylist runs the whole sequence. It asks the engine for its instance heap size,
 * allocates that heap in unmanaged memory and creates a seeded instance in it. It attaches a
 * separately sized work area only when more than 1500 candidates are given. It then asks the
 * engine to build the list from per-song coordinates and four weighting values, and copies the
 * resulting IDs into a managed array before freeing the unmanaged buffers. Most private wrappers
 * catch exceptions, show them in a message box and return a sentinel, so the caller sees those
 * failures only as zero, -1, IntPtr.Zero, null or short results.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Zalnodor.Music.COM
{
    /// <summary>
    /// The class holds no fields. Every handle and buffer exists only inside one CreateAutoPlaylist
    /// call.
    /// </summary>
    public class AutoPlaylist
    {
        /// <summary>
        /// Four weights passed by reference to the engine's create call. C# structs default to
        /// sequential layout, so the field order here is the order the native side reads them, and
        /// reordering the fields changes which weight is which.
        /// </summary>
        public struct AutoPlParam
        {
            public float fFirst;
            public float fSecond;
            public float fThird;
            public float fFourth;
        }
        /// <summary>
        /// One candidate song for the engine: an identifier followed by X and Y coordinates. It is
        /// laid out sequentially, so each element of the marshalled array has this field order.
        /// </summary>
        public struct ID_XY
        {
            public UInt32 dwID;
            public float fX;
            public float fY;
        }
        /// <summary>
        /// Groups the instance handle and the two unmanaged buffers of one CreateAutoPlaylist run,
        /// so the cleanup at its end can test each pointer against IntPtr.Zero before freeing it.
        /// </summary>
        public struct SOMPL_STRUCT
        {
            public IntPtr hSom;
            public IntPtr apInstanceHeap;
            public IntPtr apWorkAreaHeap;
        }

        /// <summary>
        /// somplGetHeapBytes : プレイリスト作成に必要なインスタンスバッファーサイズ、
        /// workAreaサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 somplGetHeapBytes();

        /// <summary>
        /// somplCreateInstance : プレイリスト作成インスタンス生成
        /// </summary>
        /// <param name="pHeap">ヒープ</param>
        /// <param name="unBytes">ヒープサイズ</param>
        /// <param name="unSeed">ランダムシード値</param>
        /// <returns>インスタンスのハンドル</returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr somplCreateInstance(IntPtr pHeap, UInt32 unBytes, UInt32 unSeed);

        /// <summary>
        /// somplRelease : プレイリスト作成インスタンス解放
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <returns></returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somplRelease(IntPtr hSom);

        /// <summary>
        /// somplGetWorkAreaBytes : workAreaサイズの取得
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="unCandiCount">曲数</param>
        /// <returns>ワークエリアサイズ</returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 somplGetWorkAreaBytes(IntPtr hSom, UInt32 unCandiCount);

        /// <summary>
        /// somplSetWorkArea : 作成したワークエリアの設定
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="pBuf">ワークエリア先頭アドレス</param>
        /// <param name="unBufBytes">ワークエリアサイズ</param>
        /// <returns></returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somplSetWorkArea(IntPtr hSom, IntPtr pBuf, UInt32 unBufBytes);

        /// <summary>
        /// somplReleaseWorkArea : 作成したワークエリア使用終了通知
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <returns></returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 somplReleaseWorkArea(IntPtr hSom);

        /// <summary>
        /// somplCreatePlaylist : プレイリスト作成
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="apSlate">各楽曲の座標情報</param>
        /// <param name="unSlateSize">楽曲数</param>
        /// <param name="pUplift">各概念度情報</param>
        /// <param name="unListSize">プレイリストの楽曲数</param>
        /// <returns></returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt16 somplCreatePlaylist(IntPtr hSom, [In,Out][MarshalAs(UnmanagedType.LPArray,SizeConst=3)] ID_XY[] apSlate, UInt32 unSlateSize, ref AutoPlParam pUplift, UInt16 unListSize);

        /// <summary>
        /// somplGetPlaylist : プレイリストの取得
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <returns>プレイリストの格納先アドレス</returns>
        [DllImport("mirspl.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr somplGetPlaylist(IntPtr hSom);


        /// <summary>
        /// No setup is needed, because each CreateAutoPlaylist call allocates and frees its own
        /// buffers.
        /// </summary>
        public AutoPlaylist()
        {
        }

        /// <summary>
        /// GetPlaylistHeapBytes : プレイリスト作成に必要なインスタンスバッファーサイズ、
        /// workAreaサイズを取得する
        /// </summary>
        /// <returns>必要なバッファサイズ</returns>
        private UInt32 GetPlaylistHeapBytes()
        {
             // This call is not wrapped in a try block like the other wrappers. A missing library
             // or entry point therefore surfaces as an exception to CreateAutoPlaylist's caller
             // instead of a message box.
             UInt32 nByte = somplGetHeapBytes();
             return nByte;
        }

        /// <summary>
        /// CreatePlaylistInstance : プレイリスト作成インスタンス生成
        /// </summary>
        /// <param name="buffer">ヒープ</param>
        /// <param name="bufferSize">ヒープサイズ</param>
        /// <param name="unSeed">ランダムシード値</param>
        /// <returns>インスタンスのハンドル</returns>
        private IntPtr CreatePlaylistInstance(IntPtr buffer, UInt32 bufferSize, UInt32 unSeed)
        {
            // The handle stays IntPtr.Zero when the native call throws. CreateAutoPlaylist treats
            // that as creation failure and skips all playlist building.
            IntPtr pHandle = IntPtr.Zero;
            try
            {
                pHandle = somplCreateInstance(buffer, bufferSize, unSeed);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return pHandle;
        }

        /// <summary>
        /// ReleasePlaylistInstance : プレイリスト作成インスタンス解放
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <returns>成否</returns>
        private Int32 ReleasePlaylistInstance(IntPtr hSom)
        {
            // Returns -1 when the native call throws; otherwise the engine's own status is passed
            // back unchanged.
            Int32 nRet = -1;
            try
            {
                nRet = somplRelease(hSom);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return nRet;
        }

        /// <summary>
        /// GetWorkAreaBytes : workAreaサイズの取得
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="unCandiCount">曲数</param>
        /// <returns>ワークエリアサイズ</returns>
        private UInt32 GetWorkAreaBytes(IntPtr hSom, UInt32 unCandiCount)
        {
            // Returns 0 when the native call throws; otherwise the engine's reported work area
            // size.
            UInt32 nBytes = 0;
            try
            {
                nBytes = somplGetWorkAreaBytes(hSom, unCandiCount);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return nBytes;
        }

        /// <summary>
        /// SetWorkArea : 作成したワークエリアの設定
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="buffer">ワークエリア先頭アドレス</param>
        /// <param name="buffSize">ワークエリアサイズ</param>
        /// <returns>成否</returns>
        private Int32 SetWorkArea(IntPtr hSom, IntPtr buffer, UInt32 buffSize)
        {
            // Returns -1 when the native call throws. CreateAutoPlaylist does not inspect this
            // value.
            Int32 nRet = -1;
            try
            {
                nRet = somplSetWorkArea(hSom, buffer, buffSize);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return nRet;
        }

        /// <summary>
        /// ReleaseWorkArea : 作成したワークエリア使用終了通知
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <returns>成否</returns>
        private Int32 ReleaseWorkArea(IntPtr hSom)
        {
            // Returns -1 on an exception, like the other status wrappers.
            int nRet = -1;
            try
            {
                nRet = somplReleaseWorkArea(hSom);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return nRet;
        }

        /// <summary>
        /// CreatePlaylist : プレイリスト作成
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="apSlate">各楽曲の座標情報</param>
        /// <param name="unSlateSize">楽曲数</param>
        /// <param name="pUplift">各概念度情報</param>
        /// <param name="unListSize">プレイリストの楽曲数</param>
        /// <returns>プレイリストの出力曲数</returns>
        private UInt16 CreatePlaylist(IntPtr hSom, ID_XY[] apSlate, UInt32 unSlateSize, ref AutoPlParam pUplift, UInt16 unListSize)
        {
            // A thrown exception leaves the count at 0, so GetPlaylist then returns an empty array
            // rather than null.
            UInt16 nCnt = 0;
            try
            {
                nCnt = somplCreatePlaylist(hSom, apSlate, unSlateSize, ref pUplift, unListSize);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message);
            }
            return nCnt;
        }

        /// <summary>
        /// GetPlaylist : プレイリストの取得
        /// </summary>
        /// <param name="hSom">インスタンスのハンドル</param>
        /// <param name="listCnt">プレイリストの曲数</param>
        /// <returns>プレイリストの楽曲番号の配列</returns>
        private UInt32[] GetPlaylist(IntPtr hSom, UInt16 listCnt)
        {
            IntPtr pPlayList = IntPtr.Zero;
            // The array is sized from the count the engine reported, not from the requested
            // unListSize, so a shorter result gives a shorter array and a count of 0 gives an
            // empty one.
            UInt32[] uSongNum = new UInt32[listCnt];
            try
            {
                pPlayList = somplGetPlaylist(hSom);
                // Byte offset into the native result buffer. Each entry is read as a 4-byte
                // integer, so entry i sits at offset 4*i; for example, the third ID is at offset
                // 8.
                int buffsize = 0;
                for (int i = 0; i < listCnt; i++)
                {
                    // Convert.ToUInt32 throws OverflowException for a negative Int32, so a stored
                    // value with the top bit set ends the loop. The catch below shows the message,
                    // and the entries not yet read stay 0.
                    uSongNum[i] = Convert.ToUInt32(Marshal.ReadInt32(pPlayList, buffsize));
                    buffsize += 4;
                }
            }
            catch (Exception Ex)
            {
                // On any failure the partly filled array is still returned, never null.
                MessageBox.Show(Ex.Message);
            }
            return uSongNum;
        }

        /// <summary>
        /// GenerateSongInfo : 楽曲データを任意に作成してくれる。
        /// </summary>
        /// <param name="unCandiCount"></param>
        /// <returns></returns>
        public ID_XY[] DebugTool_GenerateSongInfo(UInt32 unCandiCount)
        {
            // Test data: IDs are assigned 0 to unCandiCount-1 in order.
            ID_XY[] songInfo = new ID_XY[unCandiCount];
            // Seeded from the current millisecond (0 to 999), so two calls made at the same
            // millisecond value produce identical coordinates.
            Random rand = new Random(DateTime.Now.Millisecond);
            for (UInt32 i = 0; i < unCandiCount; i++)
            {
                songInfo[i].dwID = i;
                // NextDouble lies in [0,1), so each coordinate lies in [-4, 4); for example, 0.25
                // gives 0.25*8-4 = -2.
                songInfo[i].fX = (float)(rand.NextDouble() * 8.0 - 4.0);
                songInfo[i].fY = (float)(rand.NextDouble() * 8.0 - 4.0);
            }
            return songInfo;
        }

        /// <summary>
        /// アップリフト情報の作成
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="third"></param>
        /// <param name="fourth"></param>
        /// <returns></returns>
        public AutoPlParam CreateUplistInfo(float first, float second, float third, float fourth)
        {
            // Copies the four arguments in order into a value that can be passed as
            // CreateAutoPlaylist's pUplift.
            AutoPlParam upLiftInfo = new AutoPlParam();
            upLiftInfo.fFirst = first;
            upLiftInfo.fSecond = second;
            upLiftInfo.fThird = third;
            upLiftInfo.fFourth = fourth;
            return upLiftInfo;
        }

        /// <summary>
        /// プレイリスト作成
        /// </summary>
        /// <param name="apSlate">各楽曲の座標情報</param>
        /// <param name="unSlateSize">楽曲数</param>
        /// <param name="pUplift">各概念度情報</param>
        /// <param name="unListSize">プレイリストの楽曲数</param>
        /// <param name="unCandiCount">楽曲数</param>
        /// <returns>プレイリストの楽曲番号の配列</returns>
        public UInt32[] CreateAutoPlaylist(ID_XY[] apSlate, UInt32 unSlateSize, AutoPlParam pUplift, UInt16 unListSize, UInt32 unCandiCount)
        {
            // Stays null when instance creation fails, so a caller must handle a null return as
            // well as a short array.
            UInt32[] uPlayList = null;
            UInt32 nByte = 0; ;
            UInt32 nWALength = 0;
            // All three pointers start at zero so the cleanup at the end frees only the buffers
            // that were actually allocated.
            SOMPL_STRUCT in_param;
            in_param.hSom = IntPtr.Zero;
            in_param.apInstanceHeap = IntPtr.Zero;
            in_param.apWorkAreaHeap = IntPtr.Zero;

            //ヒープサイズの取得
            nByte = GetPlaylistHeapBytes();
            //ヒープサイズ分のメモリを確保する
            in_param.apInstanceHeap = Marshal.AllocHGlobal((Int32)nByte);
            // The seed is the current millisecond (0 to 999), so only a thousand distinct seeds
            // can reach the engine.
            UInt32 unSeed = (UInt32)(DateTime.Now.Millisecond);
            //インスタンス生成
            in_param.hSom = CreatePlaylistInstance(in_param.apInstanceHeap, nByte, unSeed);
            // When creation fails, every engine call is skipped and uPlayList stays null, but the
            // instance heap is still freed below.
            if (in_param.hSom != IntPtr.Zero)
            {
                //曲数が1500曲を超えると、workAreaが必要になる。
                if (unCandiCount > 1500)
                {
                    //workAreaサイズの取得
                    nWALength = GetWorkAreaBytes(in_param.hSom, unCandiCount);
                    //workAreaサイズ分のメモリを確保する
                    in_param.apWorkAreaHeap = Marshal.AllocHGlobal((Int32)nWALength);
                    //メモリを設定する
                    SetWorkArea(in_param.hSom, in_param.apWorkAreaHeap, nWALength);
                }
                //プレイリストの作成
                UInt16 sCnt = CreatePlaylist(in_param.hSom, apSlate, unSlateSize, ref pUplift, unListSize);
                //プレイリストの取得
                uPlayList = GetPlaylist(in_param.hSom, sCnt);
            }

            // By this point GetPlaylist has already copied the IDs into a managed array, so the
            // returned array does not depend on either heap.
            if (in_param.apInstanceHeap != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(in_param.apInstanceHeap);
            }
            // Non-zero only when the work area was allocated. For example, 2000 candidates
            // allocate it, while exactly 1500 do not.
            if (in_param.apWorkAreaHeap != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(in_param.apWorkAreaHeap);
            }
            return uPlayList;
        }



    }
}
