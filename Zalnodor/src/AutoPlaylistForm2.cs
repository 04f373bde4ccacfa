using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Zalnodor;
using Zalnodor.Common;
using Zalnodor.Controls;
using Zalnodor.Music.COM;
using Zalnodor.Music.Database;
using Zalnodor.Music.Types;
using Zalnodor.Properties;
using System.Diagnostics.CodeAnalysis;

namespace Zalnodor
{
	/// <summary>
	/// オートプレイリストフォーク２
	/// </summary>
	public partial class AutoPlaylistForm2 : Form
	{
        internal struct ImpressionValue
        {
            internal string SongID;
            internal string SongName;
            internal float dX;
            internal float dY;
            internal int pointID;
        }

		IMasterDatabase2 _dbMaster;		// マスターデータベース
        private Dictionary<int, ImpressionValue> _impressionValueList = new Dictionary<int, ImpressionValue>();     // ポイントＩＤをキーとする再生データリスト
        private IDictionary<string, int> _pointIDBySongID = new Dictionary<string, int>(); // SongIDをキーとするポイントＩＤリスト
		List<ImpressionValue> _selectImpressionPoint;								// 選択したポイントリスト
		AutoPlaylist.AutoPlParam[] _upliftParams;					// ４つの軸の初期値
		private Color _gradStartColor = Color.FromArgb(121, 149, 174);
		private Color _gradEndColor = Color.White;
        private IxdavoImpressionMap.KeywordBubbleID _selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL;
        private string _defaultPlaylistName;
        private List<string> _defaultPlaylistNameList = new List<string>();
        private bool _closing;
        private bool _creatingPlaylist;
        private bool _firstTime = true;
        private CenterSettingPointSongInfo _centerPointInfo;

        EventWaitHandle _pointDisplayThreadWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dataBase"></param>
        public AutoPlaylistForm2(IMasterDatabase2 dataBase)
		{
			_dbMaster = dataBase;

			InitializeComponent();

			//ちらつき防止
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            ToolStripManager.Renderer = new IxdavoToolStripRenderer();
			InitalizeControl();
		}

        protected override void OnShown(EventArgs e)
        {
            _creatingPlaylist = false;
            _closing = false;
            base.OnShown(e);
        }

		/// <summary>
		/// 初期化
		/// </summary>
		private void InitalizeControl()
		{
            InitializeDefaultPlaylistName();

            buttonCreatePlaylist.Text = Resources.String_AutoPlaylist_ButtonOK;
            buttonCancelPlaylist.Text = Resources.String_AutoPlaylist_ButtonCancel;

            impressionMap.InitializeImpressionMap(this.Font.FontFamily.Name,
                                          Resources.String_AutoPlaylist_Active,
                                          Resources.String_AutoPlaylist_Quiet,
                                          Resources.String_AutoPlaylist_Hard,
                                          Resources.String_AutoPlaylist_Soft);

            impressionMap.OnMouseRightButtonClick += IxdavoImpressionMap_MapMouseRightButtonClickEventHander;
            _selectImpressionPoint = new List<ImpressionValue>();               // 選択したポイントリスト
            _impressionValueList = new Dictionary<int, ImpressionValue>();      // ポイントＩＤをキーとする再生データリスト
            _upliftParams = CreateUpLiftData();

            _defaultPlaylistName = label_Keyword_All.Text;  // 「すべて」

            UpdateFileNumber();

            textBox_SelectiveNum.Text = "10";

            //プレイリスト名の初期値を「すべて」にする
            //「すべて」は選曲枠の初期値なので「すべて」を選択した状態で表示する
            SetPlaylistName(label_Keyword_All.Text);
            SelectImpressionPointOnKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL, false);
            impressionMap.ClearPointLabel();

            UpdateArrowButtonEnabled();

			// ズームが終了した時に矢印ボタンを表示し直す.
			impressionMap.OnZoomEnd += ((sender, e) => 
										{
											UpdateArrowButtonEnabled();
											if (e.ShowLable) {
												EnableLabelDisplayAfterZoomed(e.KeywordBubbleID);
											}
									    });
            KeySongButtonEnabled();


            // 表示されている曲の表示ポイントを追加する.
            //
            // 初回はドキュメントで音楽ファイルを表示済みなので、曲数が多いと待ち時間が発生するため、
            // 即時にポイントを表示する
            IList<ImpressionValue> displayedSongs = ReadCurrentImpressionValue();
            backgroundWorker_DisplayPoint.RunWorkerAsync(displayedSongs);
		}

        #region 描画
        //--------------------------------------------------
		protected override void OnPaint(PaintEventArgs e)
		{
			DrawBackground(e.Graphics);
			base.OnPaint(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}

		private void DrawBackground(Graphics g)
		{
            Rectangle r = new Rectangle(0, 0, this.Width, this.Height);
			
			// 外周の四角形
			using (LinearGradientBrush b = new LinearGradientBrush(
				r, _gradStartColor, _gradEndColor, LinearGradientMode.ForwardDiagonal)) {
				g.FillRectangle(b, r);
			}
		}
        #endregion

        private void UpdateFileNumber()
        {
            // ファイル数 N ファイル
            if (_impressionValueList.Count > 0) {
                label_TitleNumber.Text = string.Format("{0} {1}",
                    _impressionValueList.Count, Resources.String_AutoPlaylist_Titiles);
            }
            else {
                label_TitleNumber.Text = "";
            }
        }

        /// <summary>
        /// 表示曲リストの作成
        /// </summary>
        private IList<ImpressionValue> ReadCurrentImpressionValue()
        {
            IList<ImpressionValue> valueList = new List<ImpressionValue>();

#if true    // MTPに不用意に接続しないように
            // 3軸情報をデータベースから読み込む.
            // 読み込み抽出条件としては、無効なデータは除外する
            using (DataView dView = new DataView()) {
                TableUtilitiy.SetDataTableFailSafe(dView, _dbMaster.GetSongAttTable());
                dView.RowFilter = string.Format("{0}=0 and {1}={2} and {3}={4} and NOT({5}=0 and {6}=0 and {7}=0)",
                                    "TARGET_ID",
                                    "ATT_ID", 1001,
                                    "ATT_SUB_ID", 0,
                                    "INT_VALUE1",           // 全部のＩＮＴ値が０のデータは除外
                                    "INT_VALUE2",
                                    "INT_VALUE3");

                using (_dbMaster.Lock())
                {
                    for (int i = 0; i < dView.Count; ++i)
                    {
                        DataRowView drv = dView[i];
                        ImpressionValue v = new ImpressionValue();
                        v.SongID = (string)drv["SONG_ID"];
                        v.dX = SongAttTableColumnName.IntToFloatForImpressionData((int)drv["INT_VALUE1"]);
                        v.dY = SongAttTableColumnName.IntToFloatForImpressionData((int)drv["INT_VALUE2"]);
                        v.SongName = "";
                        v.pointID = 0;

                        valueList.Add(v);
                    }
                }
            }
#endif
            return valueList;
        }

        /// <summary>
        /// uplift値の生成
        /// </summary>
        /// <returns>生成した値</returns>
        private AutoPlaylist.AutoPlParam[] CreateUpLiftData()
        {
			//勢い,優しさ,盛り上がり,緊張感
            float[,] values =
            {
                { 0.5f, 0.5f, 0.5f, 0.5f },
                { 0.0f, 0.3f, 0.7f, 1.0f },
                { 1.0f, 0.7f, 0.3f, 0.0f },
                { 0.0f, 1.0f, 0.0f, 1.0f },
                { 1.0f, 0.0f, 1.0f, 0.0f },
                { 0.0f, 0.0f, 0.0f, 1.0f }
            };
            AutoPlaylist.AutoPlParam[] liftItemList = new AutoPlaylist.AutoPlParam[values.GetLength(0)];
            for (int i = 0; i < liftItemList.Length; i++)
            {
                liftItemList[i].fFirst = values[i, 0];
                liftItemList[i].fSecond = values[i, 1];
                liftItemList[i].fThird = values[i, 2];
                liftItemList[i].fFourth = values[i, 3];
            }
            return liftItemList;
        }

        private void InitializeDefaultPlaylistName()
        {
            _defaultPlaylistNameList.Add(label_Keyword_Picnic.Text);         // ピクニック
            _defaultPlaylistNameList.Add(label_Keyword_Party.Text);          // パーティー
            _defaultPlaylistNameList.Add(label_Keyword_Pop.Text);            // ポップ
            _defaultPlaylistNameList.Add(label_Keyword_Melancholy.Text);     // メランコリー
            _defaultPlaylistNameList.Add(label_Keyword_Comfort.Text);        // 癒やし
            _defaultPlaylistNameList.Add(label_Keyword_HighSpeed.Text);      // 早い
            _defaultPlaylistNameList.Add(label_Keyword_SlowSpeed.Text);      // 遅い
            _defaultPlaylistNameList.Add(label_Keyword_Hard.Text);           // 重い
            _defaultPlaylistNameList.Add(label_Keyword_All.Text);            // すべて
        }

        #region プリセット
        // プリセットボタン
        private void button_PresetButton_Click(object sender, EventArgs e)
        {
            IxdavoImageButton[] buttonList = new IxdavoImageButton[]
            { 
                button_PresetDefault,       // 初期値 
                button_Preset1,             // プリセット１
                button_Preset2,             // プリセット２
                button_Preset3,             // プリセット３
                button_Preset4,             // プリセット４
                button_Preset5              // プリセット５
            };

            int i = 0;
            foreach (IxdavoImageButton bt in buttonList) {
                if (object.ReferenceEquals(sender, bt)) {
                    if (_upliftParams == null) {
                        break;
                    }

                    // 軸情報の設定
                    upliftGraph.UpliftFirst = (int)(_upliftParams[i].fFirst * 10);    // ４つの軸をボタンを押した設定に変更
                    upliftGraph.UpliftSecond = (int)(_upliftParams[i].fSecond * 10);  // ４つの軸をボタンを押した設定に変更
                    upliftGraph.UpliftThird = (int)(_upliftParams[i].fThird * 10);    // ４つの軸をボタンを押した設定に変更
                    upliftGraph.UpliftFourth = (int)(_upliftParams[i].fFourth * 10);  // ４つの軸をボタンを押した設定に変更
                    break;
                }
                i++;
            }
        }
        #endregion

        // キーワードバブルのラベルを表示し直す.
        private void EnableLabelDisplayAfterZoomed(IxdavoImpressionMap.KeywordBubbleID zoomedKeywordId) {
            if (zoomedKeywordId != IxdavoImpressionMap.KeywordBubbleID.UNKNOWN) {
                if (_selectedKeyword == zoomedKeywordId) {
                    foreach (ImpressionValue v in _selectImpressionPoint)
                    {
                        impressionMap.EnableLabel(v.pointID, 1);
                    }
                }
            }		
		}
		
		/// <summary>
		/// キーワードバブルピクニックのクリック時動作
		/// </summary>
        private void button_keyword_Picnic_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PICNIC, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PICNIC;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);
            
            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Picnic.Text);
            SetKeywordColor(label_Keyword_Picnic);
        }
		
		/// <summary>
		/// キーワードバブルパーティーのクリック時動作
		/// </summary>
        private void button_keyword_Party_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PARTY, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PARTY;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Party.Text);
            SetKeywordColor(label_Keyword_Party);
        }
        
		/// <summary>
		/// キーワードバブルポップのクリック時動作
		/// </summary>
        private void button_keyword_Pop_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_POP, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_POP;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Pop.Text);
            SetKeywordColor(label_Keyword_Pop);
        }
        
		/// <summary>
		/// キーワードバブルメランコリーのクリック時動作
		/// </summary>
        private void button_keyword_Melancholy_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_MELANCHOLY, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_MELANCHOLY;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Melancholy.Text);
            SetKeywordColor(label_Keyword_Melancholy);
        }
        
		/// <summary>
		/// キーワードバブル癒しのクリック時動作
		/// </summary>
        private void button_keyword_Comfort_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_COMFORT, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_COMFORT;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Comfort.Text);
            SetKeywordColor(label_Keyword_Comfort);
        }
        
		/// <summary>
		/// キーワードバブル速いのクリック時動作
		/// </summary>
        private void button_keyword_HighSpeed_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HIGH_SPEED, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HIGH_SPEED;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_HighSpeed.Text);
            SetKeywordColor(label_Keyword_HighSpeed);
        }
        
		/// <summary>
		/// キーワードバブル遅いのクリック時動作
		/// </summary>
        private void button_keyword_SlowSpeed_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_SLOW_SPEED, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_SLOW_SPEED;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_SlowSpeed.Text);
            SetKeywordColor(label_Keyword_SlowSpeed);
        }
        
		/// <summary>
		/// キーワードバブル重いのクリック時動作
		/// </summary>
        private void button_keyword_Hard_Click(object sender, EventArgs e)
        {
            impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HARD, true);
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HARD;
			impressionMap.ZoomIn(_selectedKeyword, true);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_Hard.Text);
            SetKeywordColor(label_Keyword_Hard);
        }
        
		/// <summary>
		/// キーワードバブルすべてのクリック時動作
		/// </summary>
        private void button_Keyword_All_Click(object sender, EventArgs e)
        {
			_selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL;
			impressionMap.ZoomIn(_selectedKeyword, true);
            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名をキーワードの選択したバブル名にする
            SetPlaylistName(label_Keyword_All.Text);
            SetKeywordColor(label_Keyword_All);
        }
        private void button_Keyword_KeySong_Click(object sender, EventArgs e)
        {
            _selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_KEY_SONG;
            impressionMap.ZoomIn(_selectedKeyword, true);
            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            //プレイリスト名を鍵曲名にする
            SetPlaylistName(textBox_KeySong.Text);
            SetKeywordColor(label_Keyword_KeySong);
        }

		/// <summary>
		/// キーワードからプレイリスト名を設定する
		/// </summary>
		/// <param name="keywordId"></param>
        private void SetPlaylistName(IxdavoImpressionMap.KeywordBubbleID keywordId)
        {
            string keywordName = null;
            switch (keywordId)
            {
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PICNIC:
                    keywordName = label_Keyword_Picnic.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PARTY:
                    keywordName = label_Keyword_Party.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_POP:
                    keywordName = label_Keyword_Pop.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_MELANCHOLY:
                    keywordName = label_Keyword_Melancholy.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_COMFORT:
                    keywordName = label_Keyword_Comfort.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HIGH_SPEED:
                    keywordName = label_Keyword_HighSpeed.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_SLOW_SPEED:
                    keywordName = label_Keyword_SlowSpeed.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HARD:
                    keywordName = label_Keyword_Hard.Text;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL:
                    keywordName = label_Keyword_All.Text;
                    break;
                default:
                    break;
            }
            textBox_PlaylistName.Text = keywordName;
            _defaultPlaylistName = keywordName;
        }

        /// <summary>
        /// プレイリスト名の設定
        /// </summary>
        /// <param name="playlistName"></param>
        private void SetPlaylistName(string playlistName)
        {
            textBox_PlaylistName.Text = playlistName;
            _defaultPlaylistName = playlistName;
        }

        /// <summary>
        /// キーワードバブルの範囲内にあるポイントを選択する
        /// </summary>
		/// <param name="keywordId"></param>
        private bool SelectImpressionPointOnKeywordBubble(IxdavoImpressionMap.KeywordBubbleID keywordId, bool labelEnabled)
        {
            IxdavoImpressionMap.KeywordBubbleInfo bubble;
            if (impressionMap.GetKeywordBubbleInfo(keywordId, out bubble) == false) {
                return false;
            }

            _selectImpressionPoint.Clear();
            impressionMap.ClearPointLabel();

            if (keywordId.Equals(IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL)) {
                // すべて表示する場合はバブルを表示しない設定にして、ポイントは全て表示状態にする.
                impressionMap.EnableKeywordBubble(IxdavoImpressionMap.KeywordBubbleID.UNKNOWN, false);
                foreach (ImpressionValue v in _impressionValueList.Values)
                {
                    _selectImpressionPoint.Add(v);
                    if (labelEnabled) {
                        impressionMap.EnableLabel(v.pointID, 1);//ラベルの表示
                    }
                }
            } else {
                // キーワードバブルの距離計算を元に範囲内にあるポイントを表示状態にする.
                impressionMap.EnableAllLabel(0);
                impressionMap.EnableKeywordBubble(keywordId, true);
                foreach (ImpressionValue v in _impressionValueList.Values)
                {
                    double xcube = Math.Pow((double)(bubble.dX - v.dX), 2);
                    double ycube = Math.Pow((double)(bubble.dY - v.dY), 2);
        			float distance = (float)Math.Sqrt(xcube + ycube);

                    // 選曲サイズの範囲内
                    if (bubble.MaxRadius > distance) {
                        _selectImpressionPoint.Add(v);
                        if (labelEnabled) {
                            impressionMap.EnableLabel(v.pointID, 1); //ラベルの表示
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 選曲サイズ内にあるポイントを選択する
        /// </summary>
        private void SetPointInlucudingSelectionBubble(IxdavoImpressionMap.KeywordBubbleID keywordId, bool labelEnabled)
        {
            _selectImpressionPoint.Clear();

            IxdavoImpressionMap.KeywordBubbleInfo bubble;
            if (impressionMap.GetKeywordBubbleInfo(keywordId, out bubble) == false) {
                return;
            }

            // キーワードバブルの距離計算を元に範囲内にあるポイントを表示状態にする.
            foreach (ImpressionValue v in _impressionValueList.Values)
            {
                double xcube = Math.Pow((double)(bubble.dX - v.dX), 2);
                double ycube = Math.Pow((double)(bubble.dY - v.dY), 2);
                float distance = (float)Math.Sqrt(xcube + ycube);

                // 選曲サイズの範囲内
                if (bubble.MaxRadius > distance) {
                    _selectImpressionPoint.Add(v);
                    if (labelEnabled) {
                        impressionMap.EnableLabel(v.pointID, 1);    //ラベル表示
                    }
                }
            }                        
        }

        /// <summary>
        /// プレイリストの作成
        /// </summary>
        /// <returns></returns>
        private List<string> CreatePlaylist()
        {
            List<string> songIdList = null;
            if (_selectImpressionPoint.Count > 0)
            {
                AutoPlaylist.AutoPlParam pm = new AutoPlaylist.AutoPlParam();
                pm.fFirst = upliftGraph.UpliftFirst / 10.0f;
                pm.fSecond = upliftGraph.UpliftSecond / 10.0f;
                pm.fThird = upliftGraph.UpliftThird / 10.0f;
                pm.fFourth = upliftGraph.UpliftFourth / 10.0f;

                uint id_xyListCount = (uint)_selectImpressionPoint.Count;

                AutoPlaylist.ID_XY[] psID_XYData = new AutoPlaylist.ID_XY[id_xyListCount];
                int i = 0;
                foreach (ImpressionValue info in _selectImpressionPoint)
                {
                    psID_XYData[i].dwID = (uint)info.pointID;
                    psID_XYData[i].fX = info.dX;
                    psID_XYData[i].fY = info.dY;
                    i++;
                }

                //指定数
                ushort limit = (ushort)textBox_SelectiveNum.ToInteger();

                //ユーザ曲数格納サイズ
                uint size = id_xyListCount;

                AutoPlaylist auto = new AutoPlaylist();
                uint[] pdwIDArray = auto.CreateAutoPlaylist(psID_XYData, //曲ＩＤ、ｘ、ｙ構造体
                                                            id_xyListCount,        //曲ＩＤ、ｘ、ｙ構造体アクセスサイズ
                                                            pm,                    //オートプレイリストパラメータ
                                                            limit,                 //ユーザ指定曲数
                                                            size);                 //ユーザ曲数格納サイズ

                songIdList = new List<string>();
                foreach (uint id in pdwIDArray)
                {
                    ImpressionValue info;
                    if (_impressionValueList.TryGetValue((int)id, out info))
                    {
                        songIdList.Add(info.SongID);
                    }
                }
            }
            return songIdList;
        }

		#region Bottonのイベント処理
        /// <summary>
        /// プレイリスト作成の前チェック
        /// </summary>
        /// <returns></returns>
        private bool PreCheckForCreatePlaylist()
        {
			if (_firstTime) {
				_firstTime = false;
				// この時点で選曲されているポイントを取得する
				SetPointInlucudingSelectionBubble(_selectedKeyword, false);
			}

            int count = _selectImpressionPoint.Count;
            // 選択曲が表示されていない場合.
            if (count.Equals(0)) {
                MessageBox.Show(
                    Resources.String_AutoPlaylist_ThrereIsNoSelectiveMusic,
                    this.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
            
            if (textBox_SelectiveNum.ToInteger().Equals(-1))
            {
                MessageBox.Show(
                    Resources.String_AutoPlaylist_NoSelectiveMusicNumber,
                    this.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }

			// プレイリスト名の未入力 
            if (textBox_PlaylistName.Text == null || textBox_PlaylistName.Text == "") {
                MessageBox.Show(
					Resources.String_AutoPlaylist_NoPlaylistName,
					this.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
                textBox_PlaylistName.Text = _defaultPlaylistName;
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// プレイリスト作成処理
        /// </summary>
        /// <remarks>
        /// プレイリストを作成して データベースに保存します</remarks>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (_creatingPlaylist) {
                return;
            }

            _creatingPlaylist = true;

            uint targetId = _dbMaster.TargetDevice;

            // 端末未接続ならリターン
            if (targetId <= 0) {
                MessageBox.Show(
                    Resources.String_Message_TargetIsNotRegistered,
					this.ProductName,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
                _creatingPlaylist = false;
                return;
            }

            if (IsMaxPlaylistAllowLimit(MessageBoxIcon.Error)) {
                _creatingPlaylist = false;
                return;
            }

            string playlistName = textBox_PlaylistName.Text;

            if (PreCheckForCreatePlaylist().Equals(false))
            {
                _creatingPlaylist = false;
                return;
            }

			// なぜかプレイリスト名のコントロールより上になる時がある
			Application.DoEvents();

			// 選曲された曲を取得する
			List<string> addliSongIdLst = CreatePlaylist();		// プレイリストの作成
			if (addliSongIdLst != null)
			{
				PlaylistNameGenerator generator = new PlaylistNameGenerator(textBox_PlaylistName.Text);
				bool showMessage = true;
				do {
					try {
						playlistName = generator.GetPlaylistName();
						_dbMaster.AddNewPlaylist(targetId, playlistName);
						showMessage = false;
					} catch (MusicRecordException e1) {
						// プレイリストの名前付け規則に従ったが拾えなカッタとき
						if (e1.errorType != MusicRecordException.ErrorType.PLAYLIST_EXISTED) {
							showMessage = false;
						}
					}
				} while (showMessage);

				try {
					this.Cursor = Cursors.WaitCursor;
					_dbMaster.AddPlaylistSongs(targetId, playlistName, 0, addliSongIdLst, null); // DBの更新                       
					this.Cursor = Cursors.Default;
				}
				catch (Exception exp) {
					this.Cursor = Cursors.Default;
					MessageBox.Show(exp.Message);
				}

				DialogResult = DialogResult.OK;
				Close();
                _closing = true;
			}
        }

		/// <summary>
		/// フォームクローズ時の処理
		/// </summary>
		private void AutoPlaylistForm2_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// フォームクローズ後の処理
		/// </summary>
		private void AutoPlaylistForm2_FormClosed(object sender, FormClosedEventArgs e)
		{
			WaitDisplayPointThreadEnd();
		}
        
		/// <summary>
		/// キャンセルボタンのクリック処理
		/// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.None;
            Close();
        }
        #endregion

        #region 上下左右の矢印ボタン
        private void UpdateArrowButtonEnabled()
        {
            IxdavoImpressionMap.DiplayedAreaInfo totalArea = impressionMap.DisplayedRangeArea;
            IxdavoImpressionMap.DiplayedAreaInfo displayedArea = impressionMap.DisplayedArea;

            //右矢印
            if (totalArea.dxMax > displayedArea.dxMax) {
                moveRight.Enabled = true;
                moveRight.Visible = true;
            } else {
                moveRight.Enabled = false;
                moveRight.Visible = false;
            }

            //左矢印
            if (totalArea.dxMin < displayedArea.dxMin) {
                moveleft.Enabled = true;
                moveleft.Visible = true;
            } else {
                moveleft.Enabled = false;
                moveleft.Visible = false;
            }

            //上矢印
            if (totalArea.dyMax > displayedArea.dyMax) {
                moveUp.Enabled = true;
                moveUp.Visible = true;
            } else {
                moveUp.Enabled = false;
                moveUp.Visible = false;
            }

            //下矢印
            if (totalArea.dyMin < displayedArea.dyMin) {
                moveDown.Enabled = true;
                moveDown.Visible = true;
            } else {
                moveDown.Enabled = false;
                moveDown.Visible = false;                
            }
        }

        private void moveUp_Click(object sender, EventArgs e)
        {
            impressionMap.MoveUp();
            UpdateArrowButtonEnabled();
        }

        private void moveDown_Click(object sender, EventArgs e)
        {
            impressionMap.MoveDown();
            UpdateArrowButtonEnabled();
        }

        private void moveRight_Click(object sender, EventArgs e)
        {
            impressionMap.MoveRight();
            UpdateArrowButtonEnabled();
        }

        private void moveleft_Click(object sender, EventArgs e)
        {
            impressionMap.MoveLeft();
            UpdateArrowButtonEnabled();
        }
        #endregion

	    #region インプレッションマップへの情報設定
        /// <summary>
        /// ファイルの追加でイメージポイントを追加、分析完了で再生リストに曲を追加してから呼ばれる処理
        /// </summary>
		public void AddImpressionPointForBackgroundAnalyzing(string songId, string songName, float x, float y)
		{
            // プレイリストのシミュレーションチェックで曲表示ON、分析完了の曲に置き換え
            if (_pointIDBySongID.ContainsKey(songId))
            {
                int pointId = _pointIDBySongID[songId];
                impressionMap.DeletePoint(pointId);
                _impressionValueList.Remove(pointId);
                _pointIDBySongID.Remove(songId);
            }

            // 無効データは除外する
            if (x != 0 || y != 0)
            {
                ImpressionValue v = new ImpressionValue();
                v.SongID = songId;
                v.SongName = songName;
                v.dX = x;
                v.dY = y;

                // マップに現在曲情報を表示する
                v.pointID = impressionMap.AddSongPoint(songName, x, y);

                _impressionValueList.Add(v.pointID, v);
                _pointIDBySongID.Add(v.SongID, v.pointID);
            }

            UpdateFileNumber();         // 選曲対象数の表示更新

            impressionMap.Invalidate();
            impressionMap.Update();
		}

        /// <summary>
        /// 表示曲削除
        /// </summary>
        /// <param name="songIDs"></param>
        public void DeleteImpressionPoints(IList<string> songIDs)
        {
            int pointId;
            foreach (string id in songIDs)
            {
                if (_pointIDBySongID.ContainsKey(id))
                {
                    pointId = _pointIDBySongID[id];
                    impressionMap.DeletePoint(pointId);
                    _impressionValueList.Remove(pointId);
                    _pointIDBySongID.Remove(id);
                }
            }

            // 選択ラベルが表示されている場合は再度表示する.
            if (0 < impressionMap.GetEnableLabelCnt()) {
                SelectImpressionPointOnKeywordBubble(_selectedKeyword, true);
            }

            UpdateFileNumber();         // 選曲対象数の表示更新

            impressionMap.Invalidate();
            impressionMap.Update();
        }

        /// <summary>
        /// インプレッションマップの曲名更新
        /// </summary>
        /// <param name="songNames"></param>
        public void UpdateSongNames(IDictionary<string, string> songNames)
        {
            // 曲名の更新があったかを示すフラグ
            // 更新が無い時は画面の再描画は行わない
            bool labelChanged = false;

            foreach (string songId in songNames.Keys)
            {
                string songName = songNames[songId];
                if (_pointIDBySongID.ContainsKey(songId))
                {
                    int pointId = _pointIDBySongID[songId];
                    ImpressionValue info = _impressionValueList[pointId];
                    if (info.SongName != songName)
                    {
                        info.SongName = songName;
                        _impressionValueList[pointId] = info;
                        impressionMap.SetLabel(pointId, info.SongName);
                        labelChanged = true;
                    }
                }
            }

            if (labelChanged && 0 < impressionMap.GetEnableLabelCnt()) {
                SelectImpressionPointOnKeywordBubble(_selectedKeyword, true);
            }
			
        }
        #endregion

        /// <summary>
        /// プレイリストの上限数を超えないかをチェックする
        /// </summary>
        /// <returns></returns>
        private bool IsMaxPlaylistAllowLimit(MessageBoxIcon messageIcon)
        {
            bool ret = false;

            IList<string> playlistNameList = _dbMaster.IsTargetSelected ?
                _dbMaster.TargetPlaylistNames : _dbMaster.PlaylistNames;

            if (playlistNameList.Count >= PlaylistDefines.MaxPlaylistAllowLimit) {
				MessageBox.Show(Resources.String_PlaylistExeedAllowLimit, 
					this.ProductName,
                    MessageBoxButtons.OK,
                    messageIcon);
                ret = true;
            }

            return ret;
        }

		private void AutoPlaylistForm2_Shown(object sender, EventArgs e)
		{
            IsMaxPlaylistAllowLimit(MessageBoxIcon.Warning);
		}

		#region インプレッションマッピングを表示する
        #region バックグランド表示処理のイベント
        private void backgroundWorker_DisplayPoint_DoWork(object sender, DoWorkEventArgs e)
		{
            BackgroundWorker wk = (BackgroundWorker)sender;
            IList<ImpressionValue> impressionValues = (IList<ImpressionValue>)e.Argument;

		    for (int i = 0; !wk.CancellationPending && i < impressionValues.Count; ++i)
			{
                ImpressionValue v = impressionValues[i];

                // 曲名を取得
                try {
                    ISongInfo song = _dbMaster.FindSongByID(0u, v.SongID);
                    if (song != null) {
                        v.SongName = song.SONG_NAME;
                    }
                    else {
                        v = new ImpressionValue();
                    }
                }
                catch (MusicRecordException) {
                    v = new ImpressionValue();
                }

                if (wk.CancellationPending) {
                    return;
                }

                // 通知
                wk.ReportProgress(i, v);
                Thread.Sleep(1);
			}
		}
		
        private void backgroundWorker_DisplayPoint_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.IsDisposed) {
                return;
            }

            // ポイントデータ追加通知
            ImpressionValue data = (ImpressionValue)e.UserState;
            if (data.SongID == null) {
                return;
            }

            string songId = null;
            if (_centerPointInfo != null && _centerPointInfo.UseAdditinalData == false) {
                songId = _centerPointInfo.SongId;
            }

            // 表示中の楽曲以外を追加する.
            if (data.SongID != songId) {
                // プレイリストのシミュレーションチェックで曲表示ON、分析完了の曲に置き換え
                if (_pointIDBySongID.ContainsKey(data.SongID)) {
                    int pointId = _pointIDBySongID[data.SongID];
                    impressionMap.DeletePoint(pointId);
                    _impressionValueList.Remove(pointId);
                    _pointIDBySongID.Remove(data.SongID);
                }

                data.pointID = impressionMap.AddSongPoint(data.SongName, data.dX, data.dY);
                _impressionValueList.Add(data.pointID, data);
                _pointIDBySongID.Add(data.SongID, data.pointID);

                UpdateFileNumber(); // 選曲対象数の表示更新

                impressionMap.Invalidate();
            }
        }
        
        private void backgroundWorker_DisplayPoint_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion
        private void WaitDisplayPointThreadEnd()
        {
            if (backgroundWorker_DisplayPoint.IsBusy)
            {
                backgroundWorker_DisplayPoint.CancelAsync();
                while (backgroundWorker_DisplayPoint.IsBusy)
                {
                    Application.DoEvents();
                }
            }
        }
		#endregion 

        #region 公開メソッド
        public void SetInitializeSong(CenterSettingPointSongInfo centerPointInfo)
		{
            _centerPointInfo = centerPointInfo;
		}

		/// <summary>
		/// 選曲からの要求で選曲された曲IDの設定
		/// </summary>
        private void InitialSongSetting()
        {
            if (_centerPointInfo != null) {

                bool exist = false;

                // 対象楽曲のポイント
                int pointId = 0;
                ImpressionValue v;
                v.dX = 0f;
                v.dY = 0f;
                v.pointID = 0;
                v.SongID = null;
                v.SongName = null;

                if (_centerPointInfo.UseAdditinalData) {
                    SetKeySongBubbleInfo(_centerPointInfo);
                    MessageBox.Show(
                              Resources.String_AutoPlaylist_NoMusicFileInLibrary,
                              this.ProductName,
                              MessageBoxButtons.OK,
                              MessageBoxIcon.Warning);
                    return;
                }
                
                if (_pointIDBySongID.TryGetValue(_centerPointInfo.SongId, out pointId)) {
                    _impressionValueList.TryGetValue(pointId, out v);
                    exist = true;
                }
                else if (SetImpressionValueBySongID(_centerPointInfo.SongId, out pointId)) {
                    _impressionValueList.TryGetValue(pointId, out v);
                    exist = true;
                }

                if (exist) {
                    SetKeySongBubbleInfo(v);
                }
            }
        }

        /// <summary>
        /// 鍵曲設定時のキーワードバブルの処理
        /// </summary>
        /// <param name="value">鍵曲の情報</param>
        private void SetKeySongBubbleInfo(ImpressionValue value)
        {
            _selectedKeyword = impressionMap.SetKeySongBubbleInfo(value.dX, value.dY);
            impressionMap.ZoomIn(_selectedKeyword, false);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            SetPlaylistName(value.SongName);
            // 選曲枠の鍵曲名を設定する
            SetKeySongName(value.SongName);

            SetKeywordColor(label_Keyword_KeySong);

            // 鍵曲ポイントの曲名表示
            impressionMap.EnablePointLabel(value.pointID, value.dX, value.dY, value.SongName);
        }

        /// <summary>
        /// 鍵曲設定時のキーワードバブルの処理
        /// </summary>
        private void SetKeySongBubbleInfo(CenterSettingPointSongInfo centerPointInfo)
        {
            float x = SongAttTableColumnName.IntToFloatForImpressionData(centerPointInfo.ValueX);
            float y = SongAttTableColumnName.IntToFloatForImpressionData(centerPointInfo.ValueY);

            _selectedKeyword = impressionMap.SetKeySongBubbleInfo(x, y);
            impressionMap.ZoomIn(_selectedKeyword, false);

            SelectImpressionPointOnKeywordBubble(_selectedKeyword, false);

            SetPlaylistName(centerPointInfo.SongName);
            // 選曲枠の鍵曲名を設定する
            SetKeySongName(centerPointInfo.SongName);

            SetKeywordColor(label_Keyword_KeySong);
        }

        /// <summary>
        /// 指定曲をインプレッションマップに追記する。
        /// </summary>
        /// <param name="songId"></param>
        private bool SetImpressionValueBySongID(string songId, out int pointId)
        {
            bool exist = false;
            pointId = 0;

#if true    // MTPに不用意に接続しないように
            // 指定曲の3軸情報をデータベースから読み込む
            DataTable songAttTable = _dbMaster.GetSongAttTable();
            DataView songAttView = new DataView();
            TableUtilitiy.SetDataTableFailSafe(songAttView, songAttTable);
            songAttView.RowFilter = string.Format("{0}='{1}' and {2}=0 and {3}={4} and {5}={6} and NOT({7}=0 and {8}=0 and {9}=0)",
                                    "SONG_ID", (songId ?? "").Replace("'", "''"),
                                    "TARGET_ID",
                                    "ATT_ID", 1001,
                                    "ATT_SUB_ID", 0,
                                    "INT_VALUE1",           // 全部のＩＮＴ値が０のデータは除外
                                    "INT_VALUE2",
                                    "INT_VALUE3");

            if (songAttView.Count == 1)
            {
                string id = (string)songAttView[0]["SONG_ID"];
                int valueX = (int)songAttView[0]["INT_VALUE1"];
                int valueY = (int)songAttView[0]["INT_VALUE2"];
                int valueZ = (int)songAttView[0]["INT_VALUE3"];

                // 曲名を取得
                ISongInfo song = _dbMaster.FindSongByID(0u, id);

                ImpressionValue v = new ImpressionValue();
                v.SongID = id;
                v.SongName = song.SONG_NAME;
                v.dX = SongAttTableColumnName.IntToFloatForImpressionData(valueX);
                v.dY = SongAttTableColumnName.IntToFloatForImpressionData(valueY);

                // プレイリストのシミュレーションチェックで曲表示ON、分析完了の曲に置き換え
                if (_pointIDBySongID.ContainsKey(v.SongID))
                {
                    int oldPointId = _pointIDBySongID[v.SongID];
                    impressionMap.DeletePoint(oldPointId);
                    _impressionValueList.Remove(oldPointId);
                    _pointIDBySongID.Remove(v.SongID);
                }

                // マップに現在曲情報を表示する
                v.pointID = impressionMap.AddSongPoint(v.SongName, v.dX, v.dY);

                _impressionValueList.Add(v.pointID, v);
                _pointIDBySongID.Add(v.SongID, v.pointID);

                UpdateFileNumber();         // 選曲対象数の表示更新

                impressionMap.Invalidate();

                pointId = v.pointID;
                exist = true;
            }
#endif
            return exist;
        }

        #region 鍵曲
        /// <summary>
        /// 鍵曲設定一旦クリアする
        /// </summary>
        public void ResetSelectionData()
        {
            if (_selectedKeyword != IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL) {
                _selectedKeyword = IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL;
                SetKeywordColor(label_Keyword_All);
            }
            impressionMap.Reset();
        }
        #endregion
        #endregion

        #region 共通ルーチン
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible) {
                DialogResult = DialogResult.None;

                InitialSongSetting();

                _creatingPlaylist = false;
                _closing = false;
            } else if (!this.Visible){
               ResetSelectionData();
            }

            base.OnVisibleChanged(e);
        }

        private void SetKeywordColor(Label selectCtrl)
        {
            Label[] labelList = new Label[]{
                                                label_Keyword_Picnic,   // ピクニック
                                                label_Keyword_Party,    // パーティー
                                                label_Keyword_Pop,      // ポップ
                                                label_Keyword_Melancholy, // メランコリー
                                                label_Keyword_Comfort,  // 癒やし
                                                label_Keyword_HighSpeed,// 早い
                                                label_Keyword_SlowSpeed,// 遅い
                                                label_Keyword_Hard,     // 重い
                                                label_Keyword_All,      // すべて
                                                label_Keyword_KeySong,  // 鍵曲
                                            };
            foreach (Label ctrl in labelList) {
                if (object.ReferenceEquals(ctrl, selectCtrl)) {
                    ctrl.ForeColor = Color.Red;
                } else {
                    ctrl.ForeColor = Color.Black;
                }
            }
        }

        private void SetKeywordColor(IxdavoImpressionMap.KeywordBubbleID keywordId)
        {
            Label ctrl = null;
            switch (keywordId)
            {
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PICNIC:
                    ctrl = label_Keyword_Picnic;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_PARTY:
                    ctrl = label_Keyword_Party;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_POP:
                    ctrl = label_Keyword_Pop;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_MELANCHOLY:
                    ctrl = label_Keyword_Melancholy;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_COMFORT:
                    ctrl = label_Keyword_Comfort;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HIGH_SPEED:
                    ctrl = label_Keyword_HighSpeed;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_SLOW_SPEED:
                    ctrl = label_Keyword_SlowSpeed;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_HARD:
                    ctrl = label_Keyword_Hard;
                    break;
                case IxdavoImpressionMap.KeywordBubbleID.KEYWORD_ALL:
                    ctrl = label_Keyword_All;
                    break;

            }
            if (ctrl != null) {
                SetKeywordColor(ctrl);
            }
            else {
                SetKeywordColor(label_Keyword_All);
            }
        }

        /// <summary>
        /// 鍵曲名の設定及びボタンの活性非活性
        /// </summary>
        /// <param name="keySongName"></param>
        private void SetKeySongName(string keySongName)
        {
            textBox_KeySong.Text = keySongName;
            KeySongButtonEnabled();
        }

        private void IxdavoImpressionMap_MapMouseRightButtonClickEventHander(
            object sender, MapMouseRightButtonClickEventArgs e)
        {
            if (e.PointId != -1) {
                contextMenu_Map.Show(MousePosition);
            }
        }

        /// <summary>
        /// 鍵曲設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenu_Map_KeySong_Click(object sender, EventArgs e)
        {
            int pointId = impressionMap.SelecteedPointId;
            if (pointId != -1) {
                ImpressionValue v;
                if (_impressionValueList.TryGetValue(pointId, out v)) {
                    SetKeySongBubbleInfo(v);
                }
            }
        }

        /// <summary>
        /// 鍵曲ボタンの活性非活性の設定
        /// </summary>
        private void KeySongButtonEnabled()
        {
            if (textBox_KeySong.Text == null || "" == textBox_KeySong.Text) {
                button_Keyword_KeySong.Enabled = false;
                label_Keyword_KeySong.Enabled = false;
                textBox_KeySong.Enabled = false;
            }
            else {
                button_Keyword_KeySong.Enabled = true;
                label_Keyword_KeySong.Enabled = true;
                textBox_KeySong.Enabled = true;
            }            
        }

        #endregion
    }
}
