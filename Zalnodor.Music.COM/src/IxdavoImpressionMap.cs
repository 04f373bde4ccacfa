/*
 * Turns a JChart chart control into an impression map, where songs are plotted as labelled points
 * on a plane from -4 to 4 on X and Y and keyword bubbles are shown one at a time.
 * InitializeImpressionMap must run first. It clears the chart, enables mouse events and
 * double-click auto zoom, sets the range, places four axis labels and creates each keyword bubble
 * hidden, keeping its chart bubble ID in a dictionary. Chart events arrive in
 * IxdavoImpressionMap_JChartEvent, which moves the highlight on button presses. On zoom end it
 * refreshes the cached visible area and raises OnZoomEnd with what ZoomIn stored. The Move methods
 * pan by a share of that cached area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Zalnodor.Music.COM
{
    /// <summary>
	/// IxdavoImpressionMap の概要の説明です。
	/// </summary>
    public class IxdavoImpressionMap : AxJCHARTLib.AxJChart
    {
        #region イベント宣言
        public delegate void MapMouseRightButtonClickEventHander(object sender, MapMouseRightButtonClickEventArgs e);

        /// <summary>
        /// Null until a handler is added; it is raised only for a right press that lands on a
        /// point, carrying that point's chart ID.
        /// </summary>
        private MapMouseRightButtonClickEventHander MapMouseRightButtonClick;

        public event MapMouseRightButtonClickEventHander OnMouseRightButtonClick
        {
            add
            {
                // Custom accessors keep the handler chain in a private field, so it can be tested
                // for null before it is raised in IxdavoImpressionMap_JChartEvent.
                MapMouseRightButtonClick = (MapMouseRightButtonClickEventHander)System.Delegate.Combine(MapMouseRightButtonClick, value);
            }

            remove
            {
                // Delegate.Remove yields null once the last handler is removed, so the null test
                // before raising keeps working.
                MapMouseRightButtonClick = (MapMouseRightButtonClickEventHander)System.Delegate.Remove(MapMouseRightButtonClick, value);
            }
        }

        public delegate void ZoomEndEventHander(object sender, ZoomEndEventArgs e);

        /// <summary>
        /// Handler chain for OnZoomEnd, raised from JChartEventHander_ZoomEnd; while it is null the
        /// pending zoom values are left as they are.
        /// </summary>
        private ZoomEndEventHander ZoomEnd;

        public event ZoomEndEventHander OnZoomEnd
        {
            add
            {
                ZoomEnd = (ZoomEndEventHander)System.Delegate.Combine(ZoomEnd, value);
            }

            remove
            {
                ZoomEnd = (ZoomEndEventHander)System.Delegate.Remove(ZoomEnd, value);
            }
        }
        #endregion

        #region 定数
        /// <summary>
        /// Half the width of the plotted square: SetRange uses -4 to 4 on X and Y, and the axis
        /// labels are placed at fractions of this value.
        /// </summary>
        private const float MAX_IMPRESSION_VALUE = 4.0f;
        #endregion

        #region 内部列挙型
        // マウスイベントの種類を指定する.
        internal enum ActionID
        {
            RightButtonDown = 1,
            LeftButtonDown = 2,
            RightButtonDoubleClick = 4,
            LeftButtonDoubleClick = 8,
            RightButtonUp = 16,
            LeftButtonUp = 32,
            /// <summary>
            /// 0x3F is 1+2+4+8+16+32, every button flag above, and InitializeMouseEvent passes it
            /// to SetMouseEvent.
            /// </summary>
            AllEvent = 0x3F,	//全てのマウスイベントを指定する.
            /// <summary>
            /// Not a flag: this value is only compared with the event's nActionID in
            /// IxdavoImpressionMap_JChartEvent.
            /// </summary>
            ZoomEnd = 237,
        }

        // オートズーム機能を有効にする.
        internal enum EnableZoomMouseEventFlags
        {
            /// <summary>
            /// Flags that are OR'd together and passed to SetAutoZoom.
            /// </summary>
            RightButtonSpaceClick = 1,
            LeftButtonSpaceClick = 2,
            RightButtonDoubleSpaceClick = 4,
            LeftButtonDoubleSpaceClick = 8,
            RightButtonPointClick = 16,
            LeftButtonPointClick = 2,
            RightButtonDoublePointClick = 64,
            LeftButtonDoublePointClick = 128,
        }
        #endregion

        #region 公開列挙型
        // キーワードバブルの種類
        public enum KeywordBubbleID : short
        {
            /// <summary>
            /// None means "no bubble". It is the idle value of _nowDisplayingKeywordBubbleID, and
            /// the hit test returns it when no bubble contains the point.
            /// </summary>
            None = 0,
            Picnic = 1,
            Party = 2,
            Pop = 3,
            Melancholy = 4,
            Comfort = 5,
            HighSpeed = 6,
            SlowSpeed = 7,
            Hard = 8,
            /// <summary>
            /// All is centred at the origin with radius 4, so it spans the whole plane; the hit
            /// test skips it and ZoomIn maps it to the full range.
            /// </summary>
            All = 9,
            /// <summary>
            /// KeySong is not created by InitializeKeywordBubbleInfoList; SetKeySongBubbleInfo adds
            /// it with a caller-given centre.
            /// </summary>
            KeySong = 10,
            // names AutoPlaylistForm2 uses
            UNKNOWN = None,
            KEYWORD_PICNIC = Picnic,
            KEYWORD_PARTY = Party,
            KEYWORD_POP = Pop,
            KEYWORD_MELANCHOLY = Melancholy,
            KEYWORD_COMFORT = Comfort,
            KEYWORD_HIGH_SPEED = HighSpeed,
            KEYWORD_SLOW_SPEED = SlowSpeed,
            KEYWORD_HARD = Hard,
            KEYWORD_ALL = All,
            KEYWORD_KEY_SONG = KeySong,
        }
        #endregion

        #region 構造体宣言
        // バブル情報
        public struct KeywordBubbleInfo
        {
            public string KeywordName;   // キーワード
            /// <summary>
            /// Bubble centre in map coordinates.
            /// </summary>
            public float dX;
            public float dY;
            /// <summary>
            /// Only MaxRadius is drawn, used for the hit test and used to size ZoomIn; MinRadius
            /// and StdRadius are only stored and handed back by GetKeywordBubbleInfo.
            /// </summary>
            public float MinRadius;
            public float StdRadius;
            public float MaxRadius;
            /// <summary>
            /// Converted to a BGR integer in AddBubbleInfoToList before being passed to the chart.
            /// </summary>
            public Color BubbleColor;
            // JChart 上のバブルID
            public short bubbleID;

        }

        /// <summary>
        /// Visible bounds per axis as reported by the chart; the Z bounds come from a range that
        /// InitializeImpressionMap sets to 0..0.
        /// </summary>
        public struct DiplayedAreaInfo
        {
            public double dxMin;
            public double dxMax;
            public double dyMin;
            public double dyMax;
            public double dzMin;
            public double dzMax;
        }
        #endregion

        /// <summary>
        /// Disposed in Dispose when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// キーワードのリスト
        /// </summary>
        private Dictionary<KeywordBubbleID, KeywordBubbleInfo> _keywordBubbleInfoList = new Dictionary<KeywordBubbleID, KeywordBubbleInfo>();

        /// <summary>
        /// 座標上画面に表示されているエリア
        /// </summary>
        private DiplayedAreaInfo _displayedArea = new DiplayedAreaInfo();

        /// <summary>
        /// 図上のテキスト　ラベルの背景色  -1 の場合透過色
        /// </summary>
        private int _impressionTypeLabaelBackColor = -1;

        /// <summary>
        /// 図上のテキスト　ラベルの枠色　-1 の場合枠なし
        /// </summary>
        private int _impressionTypeLabaelFrameColor = -1;

        /// <summary>
        /// 図上のテキスト　アクテイブのラベル
        /// </summary>
        private string _impressionTypeLabel_Active = "Active";

        /// <summary>
        /// 図上のテキスト　ハード　のラベル
        /// </summary>
        private string _impressionTypeLabel_Hard = "hard";

        /// <summary>
        /// 図上のテキスト　クワエット のラベル
        /// </summary>
        private string _impressionTypeLabel_Quiet = "Quiet";

        /// <summary>
        /// 図上のテキスト　ソフトのラベル
        /// </summary>
        private string _impressionTypeLabel_Soft = "Soft";

        /// <summary>
        /// -1 means no point is selected. ClearPointLabel restores the colour of this point before
        /// resetting it.
        /// </summary>
        private int _selectedPointId = -1;

        /// <summary>
        /// IDs start at 1, so the 0 that AddSongPoint returns on failure never matches a real
        /// point; the counter advances only when AddPoint succeeds.
        /// </summary>
        private int _nextSomId = 1;

        /// <summary>
        /// BGR colour integers that InitializeImpressionMap sets; they stay 0 until it runs.
        /// </summary>
        private int _pointColor;
        private int _selectedPointColor;

        #region public メソッド

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IxdavoImpressionMap()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();

            // フォーカスを取らない
            this.TabStop = false;
        }

        /// <summary>
        /// マウスイベント　右、左クリック、ダブルクリック
        /// </summary>
        private void InitializeMouseEvent()
        {
            // Enables all six button actions so both presses reach the event handler.
            EnableMouseEvent(ActionID.AllEvent);
        }

        /// <summary>
        /// マウスイベント　有効/無効
        /// </summary>
        /// <param name="mouseEvent"></param>
        private void EnableMouseEvent(ActionID mouseEvent)
        {
            SetMouseEvent((int)mouseEvent);
        }

        /// <summary>
        /// ズーム機能：ダブルクリック　有効
        /// </summary>
        private void InitializeAutoZoomMouseEvent()
        {
            // 4 | 8 | 64 | 128 = 204, so only double clicks, on empty space or on a point with
            // either button, start an automatic zoom.
            EnableAutoZoomMouseEvent(EnableZoomMouseEventFlags.RightButtonDoubleSpaceClick
                                       | EnableZoomMouseEventFlags.LeftButtonDoubleSpaceClick
                                       | EnableZoomMouseEventFlags.RightButtonDoublePointClick
                                       | EnableZoomMouseEventFlags.LeftButtonDoublePointClick);
        }

        /// <summary>
        /// ズーム機能　有効/無効
        /// </summary>
        /// <param name="mouseEvent"></param>
        private void EnableAutoZoomMouseEvent(EnableZoomMouseEventFlags mouseEvent)
        {
            SetAutoZoom((int)(mouseEvent));
        }

        /// <summary>
        /// Active、 Hard、 Quiet、 Soft　を表示する
        /// </summary>
        private void InitializeImpressionTypeLabel()
        {
            // AddTypeLabel writes the new label's ID into type through ref, and the same variable
            // is reused for each of the four labels.
            short type = 0;
            double dX;
            double dY;
            double dZ;

            // A white background replaces the -1 (transparent) default before any label is added,
            // while the frame stays -1, meaning no frame.
            _impressionTypeLabaelBackColor = ColorFromRGB(255, 255, 255);    

            this.AddTypeLabel(_impressionTypeLabel_Active, ColorFromRGB(0, 0, 0), _impressionTypeLabaelBackColor, _impressionTypeLabaelFrameColor, ref type);
            // Active sits top-centre at (0, 3.2).
            dY = MAX_IMPRESSION_VALUE * 0.8;
            this.SetTypeLabelPoint(type, 0.0, dY, 0.0);

            this.AddTypeLabel(_impressionTypeLabel_Hard, ColorFromRGB(0, 0, 0), _impressionTypeLabaelBackColor, _impressionTypeLabaelFrameColor, ref type);
            // Hard sits at (-3.2, -0.8), left of centre and just below the X axis.
            dX = -MAX_IMPRESSION_VALUE * 0.8;
            dY = (MAX_IMPRESSION_VALUE * 0.2) * -1.0;
            this.SetTypeLabelPoint(type, dX, dY, 0.0);

            this.AddTypeLabel(_impressionTypeLabel_Quiet, ColorFromRGB(0, 0, 0), _impressionTypeLabaelBackColor, _impressionTypeLabaelFrameColor, ref type);
            // Quiet sits bottom-centre at (0, -3.6).
            dY = -MAX_IMPRESSION_VALUE * 0.9;
            SetTypeLabelPoint(type, 0.0, dY, 0.0);

            this.AddTypeLabel(_impressionTypeLabel_Soft, ColorFromRGB(0, 0, 0), _impressionTypeLabaelBackColor, _impressionTypeLabaelFrameColor, ref type);
            // Soft uses a fixed X of 3.3 instead of a fraction of the maximum, giving (3.3, -0.8).
            dX = 3.3;
            dY = (MAX_IMPRESSION_VALUE * 0.2) * -1.0;
            SetTypeLabelPoint(type,dX, dY, dZ = 0.0);
        }

        /// <summary>
        /// 曲ポイント上の曲名欄の背景フォントを設定する
        /// </summary>
        private void InitializePointLabel()
        {
            short type = 0;
            string pszLabel = null;
            int pncFontCol = 0;
            int nlBackCol = 0;
            int nlFrameCol = 0;

            // Reads the current label settings first, so the text colour and frame colour passed
            // back below are kept unchanged.
            this.GetPointLabelInfo(ref type, ref pszLabel, ref pncFontCol, ref nlBackCol, ref nlFrameCol);
            // Only the font name and the background change. 0xff, 0xff, 0xc8 is R255 G255 B200, a
            // pale yellow behind song names.
            this.SetPointLabelInfo(type, _fontFamilyName, pncFontCol, ColorFromRGB(0xff, 0xff, 0xc8), nlFrameCol);
        }

        /// <summary>
        /// キーワードのバブルの水平，垂直値，背景色　作成
        /// </summary>
        private void InitializeKeywordBubbleInfoList()
        {
            // Clearing first lets the map be initialised again, because Dictionary.Add throws on a
            // key that is already present. The calls below pass centre X, centre Y, minimum,
            // standard and maximum radius, then colour.
            _keywordBubbleInfoList.Clear();

            // Picnic - BBQ
            AddBubbleInfoToList(KeywordBubbleID.Picnic, -1.6f, 0.0f, 0.15f, 0.3f, 1.2f, Color.Pink);
            // Party
            AddBubbleInfoToList(KeywordBubbleID.Party, 0.5f, 1.5f, 0.35f, 0.7f, 1.2f, Color.LightYellow);
            // Pop
            AddBubbleInfoToList(KeywordBubbleID.Pop, 0.4f, -0.2f, 0.1f, 0.2f, 1.0f, Color.Orange);
            // Melancholy
            AddBubbleInfoToList(KeywordBubbleID.Melancholy, 1.2f, -1.3f, 0.05f, 0.3f, 1.0f, Color.LightGray);
            // Comfort
            AddBubbleInfoToList(KeywordBubbleID.Comfort, 1.6f, -3.2f, 0.1f, 0.2f, 1.2f, Color.LightGreen);
            // High-speed
            AddBubbleInfoToList(KeywordBubbleID.HighSpeed, -0.4f, -1.1f, 0.15f, 0.3f, 1.0f, Color.Salmon);
            // Slow motion
            AddBubbleInfoToList(KeywordBubbleID.SlowSpeed, 0.5f, -1.5f, 0.2f, 0.4f, 0.9f, Color.LightBlue);
            // Hard
            AddBubbleInfoToList(KeywordBubbleID.Hard, -1.3f, 1.3f, 0.2f, 0.4f, 1.1f, Color.Purple);
            // All
            AddBubbleInfoToList(KeywordBubbleID.All, 0f, 0f, 4f, 4f, 4f, Color.White);

        }

        /// <summary>
        /// キーワードのバブルの水平、垂直値、背景色
        /// </summary>
        /// <param name="id"></param>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="minRadius"></param>
        /// <param name="stdRadius"></param>
        /// <param name="maxRadius"></param>
        /// <param name="bubbleColor"></param>
        private void AddBubbleInfoToList(KeywordBubbleID id,
                                            float dX,
                                            float dY,
                                            float minRadius,
                                            float stdRadius,
                                            float maxRadius,
                                            Color bubbleColor)
        {
            // KeywordBubbleInfo is a struct filled locally, so bubbleID must be written through
            // ref before the copy is stored in the dictionary.
            KeywordBubbleInfo info = new KeywordBubbleInfo();

            info.dX = dX;
            info.dY = dY;
            info.MinRadius = minRadius;
            info.StdRadius = stdRadius;
            info.MaxRadius = maxRadius;
            info.BubbleColor = bubbleColor;

            // Packs the colour as BGR with red in the low byte, the same layout as ColorFromRGB.
            // Pink (255, 192, 203) becomes 255 + 192·256 + 203·65536 = 13353215.
            int nlColor = info.BubbleColor.R + (info.BubbleColor.G << 8) + (info.BubbleColor.B << 16);
            // Draws the bubble at Z 0 with its maximum radius, and the chart returns its own
            // bubble ID into info.bubbleID.
            AddBubblePoint(info.dX, info.dY, 0.0, info.MaxRadius, nlColor, ref info.bubbleID);

            //後に、EnableKeywordBubbleで表示/非表示する
            EnableBubble(info.bubbleID, 0);

            // Throws if id is already a key; SetKeySongBubbleInfo removes KeySong before calling
            // this again.
            _keywordBubbleInfoList.Add(id, info);
        }

        /// <summary>
        /// JChartEvent
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IxdavoImpressionMap_JChartEvent(object sender, AxJCHARTLib._DJChartEvents_JChartEventEvent e)
        {
            MapMouseRightButtonClickEventArgs args;

            // イベントの種類を取得する.
            int nlActionID = e.nActionID;
            // Any action that is not handled below, such as button releases and double clicks, is
            // ignored.
            switch ((ActionID)nlActionID)
            {
                // 右ボタンが押されたとき
                case ActionID.RightButtonDown:
                    {
                        // dwID is -1 when the press is not on a point, so a right press on empty
                        // space leaves the current selection alone.
                        if (e.dwID != -1)
                        {
                            ClearPointLabel();
                            EnablePointLabel(e.dwID);

                            if (MapMouseRightButtonClick != null)
                            {
                                args = new MapMouseRightButtonClickEventArgs(e.dwID);
                                // The handler receives the same point ID that was just
                                // highlighted.
                                MapMouseRightButtonClick(this, args);
                            }
                        }
                        break;
                    }
                // 左ボタンが押されたとき
                case ActionID.LeftButtonDown:
                    {
                        // A left press always clears the selection. On empty space dwID is -1,
                        // EnablePointLabel then does nothing, and the net effect is a deselect.
                        ClearPointLabel();
                        EnablePointLabel(e.dwID);
                        break;
                    }
                // ズーム終了時
                case ActionID.ZoomEnd:
                    {
                        JChartEventHander_ZoomEnd(e);
                        break;
                    }
            }
        }

        /// <summary>
        /// ズーム終了
        /// </summary>
        /// <param name="e"></param>
        private void JChartEventHander_ZoomEnd(AxJCHARTLib._DJChartEvents_JChartEventEvent e)
        {
            // Refreshes the cache before raising the event, so handlers and the Move methods see
            // the new bounds.
            GetDisplayedArea();

            if (ZoomEnd != null)
            {
               // The arguments carry what the last ZoomIn stored. Both values are reset only after
               // handlers run, so a zoom with no subscriber leaves them pending for a later zoom
               // end.
               ZoomEndEventArgs args = new ZoomEndEventArgs(_zoomInKeywordBubbleId, _showLable);
                ZoomEnd(this, args);

               _zoomInKeywordBubbleId = KeywordBubbleID.None;
               _showLable = false;
           }
        }

        /// <summary>
        /// 座標上に表示されているエリアを取得する
        /// </summary>
        private void GetDisplayedArea()
        {
            double dxMin = 0.0;
            double dxMax = 0.0;
            double dyMin = 0.0;
            double dyMax = 0.0;
            double dzMin = 0.0;
            double dzMax = 0.0;
       
            // GetDisplayArea fills the six bounds through ref; the locals start at 0.0 and are
            // copied into the cache whichever way isSuccess turns out.
            bool isSuccess = GetDisplayArea(ref dxMin, ref dxMax, ref dyMin, ref dyMax, ref dzMin, ref dzMax);
            if (isSuccess)
            {
                _displayedArea.dxMin = dxMin;
                _displayedArea.dxMax = dxMax;
                _displayedArea.dyMin = dyMin;
                _displayedArea.dyMax = dyMax;
                _displayedArea.dzMin = dzMin;
                _displayedArea.dzMax = dzMax;
            }
            else
            {
                _displayedArea.dxMin = dxMin;
                _displayedArea.dxMax = dxMax;
                _displayedArea.dyMin = dyMin;
                _displayedArea.dyMax = dyMax;
                _displayedArea.dzMin = dzMin;
                _displayedArea.dzMax = dzMax;
            }
        }
        #endregion public メソッド

        #region 公開プロパティ
        /// <summary>
        /// 選択ポイント
        /// </summary>
        public int SelecteedPointId
        {
            get
            {
                // -1 when nothing is selected.
                return _selectedPointId;
            }
        }
        #endregion プロパティ
        #region 公開メソッド
        /// <summary>
        /// ポイントラベルをクリアする
        /// </summary>
        public void ClearPointLabel()
        {
            // Hides every label, then gives the previously selected point its normal colour back;
            // with no selection the chart receives ID -1.
            EnableAllLabel(0);
            SetPointColor(_selectedPointId, _pointColor);
            _selectedPointId = -1;
        }

        /// <summary>
        /// ポイントラベルを表示する
        /// </summary>
        public void EnablePointLabel(int pointID)
        {
            // -1 is ignored, so a hit ID from a chart event can be passed straight through.
            if (pointID != -1)
            {
                EnableLabel(pointID, 1);
                SetPointColor(pointID, _selectedPointColor);
                _selectedPointId = pointID;
            }
        }

        /// <summary>
        /// Recreates the point at the given position with the given name in the normal colour, then
        /// labels and highlights it. Call ClearPointLabel first if the previous selection should
        /// lose its highlight.
        /// </summary>
        public void EnablePointLabel(int pointID,float pointX, float pointY, string songName)
        {
            if (pointID != -1)
            {
                DeletePoint(pointID);
                AddPoint(pointID, pointX, pointY, 0.0f, songName, _pointColor);
                EnableLabel(pointID, 1);
                SetPointColor(pointID, _selectedPointColor);
                _selectedPointId = pointID;
            }
        }

        /// <summary>
        /// 図の初期化
        /// </summary>
        public void InitializeImpressionMap()
        {
            // 次のポイントＩＤ
            _nextSomId = 1;
            // ポイントの色
            _pointColor = ColorFromRGB(89, 120, 150);
            // Both colours are set before anything is drawn because the point and bubble code
            // reads them.
            _selectedPointColor = ColorFromRGB(255, 0, 0);

            // ClearData drops the chart's contents, and the steps below rebuild the labels and
            // bubbles; together with _nextSomId = 1, point IDs start over.
            ClearData();
            InitializeMouseEvent();
            InitializeAutoZoomMouseEvent();

            // The view becomes -4 to 4 on X and Y, with Z fixed at 0.
            SetRange(-1.0 * MAX_IMPRESSION_VALUE, MAX_IMPRESSION_VALUE,
                        -1.0 * MAX_IMPRESSION_VALUE, MAX_IMPRESSION_VALUE,
                        0.0, 0.0);

            SetBkGndColor(ColorFromRGB(255, 255, 255));

            InitializeImpressionTypeLabel();
            InitializePointLabel();

            // バブルキーワード
            InitializeKeywordBubbleInfoList();
            // Caches the visible area only after the range is set, so the Move methods pan against
            // the full view.
            GetDisplayedArea();
        }

        /// <summary>
        /// 図の初期化
        /// </summary>
        public void InitializeImpressionMap(string fontFamily, string active, string quiet, string hard, string soft)
        {
            // The texts and font are stored before initialising because the label and point-label
            // set-up reads them. The parameter order is active, quiet, hard, soft.
            _fontFamilyName = fontFamily;
            _impressionTypeLabel_Active = active;
            _impressionTypeLabel_Hard = hard;
            _impressionTypeLabel_Quiet = quiet;
            _impressionTypeLabel_Soft = soft;
            InitializeImpressionMap();
        }

        /// <summary>
        /// RGB 値から　ＢＧＲ　にして取得する
        /// </summary>
        /// <param name="red"></param>
        /// <param name="green"></param>
        /// <param name="blue"></param>
        /// <returns></returns>
        public int ColorFromRGB(byte red, byte green, byte blue)
        {
            int nlRtn = 0;
            // Blue goes in bits 16–23, green in bits 8–15 and red in the low byte. For example
            // (89, 120, 150) gives 150·65536 + 120·256 + 89 = 9861209.
            nlRtn = (int)blue << 16;
            nlRtn += (int)green << 8;
            nlRtn += (int)red;
       
            return nlRtn;
        }

        /// <summary>
        /// データを破棄して初期化
        /// </summary>
        public void ResetMap()
        {
            // Rebuilds the whole map with the label texts and font already stored.
            InitializeImpressionMap();
        }

        /// <summary>
        /// KeywordBubbleIDを JChart で使われているにshort型のIDに変換する
        /// </summary>
        /// <param name="keywordID"></param>
        /// <returns></returns>
        short GetKeywordBubbleID(KeywordBubbleID keywordID)
        {
            // Stays -1 when the keyword has no entry, for example KeySong before
            // SetKeySongBubbleInfo.
            short keywordBubbleID = -1;
            KeywordBubbleInfo info = new KeywordBubbleInfo();

            bool isSuccess = _keywordBubbleInfoList.TryGetValue(keywordID, out info);
            if (isSuccess)
            {
                keywordBubbleID = info.bubbleID; 
            }

            return keywordBubbleID;
        }

        /// <summary>
        /// バブルの表示と非表示
        /// </summary>
        /// <param name="keywordID"></param>
        /// <param name="enabled"></param>
        public void EnableKeywordBubble(KeywordBubbleID keywordID, bool enabled)
        {
            short keywordBubbleID;
            short nowDisplayingKeywordBubbleID;

            if (keywordID == KeywordBubbleID.None)
            {
                // With None, only the bubble currently tracked as displayed is hidden.
                if (_nowDisplayingKeywordBubbleID != KeywordBubbleID.None)
                {
                    keywordBubbleID = GetKeywordBubbleID(_nowDisplayingKeywordBubbleID);
                    EnableBubble(keywordBubbleID, 0);
                }
            }
            else
            {
                keywordBubbleID = GetKeywordBubbleID(keywordID);

                // Unknown keywords are ignored, but the control is still redrawn below.
                if (keywordBubbleID != -1)
                {
                    if (enabled == true)
                    {
                        // 表示中のバブルを非表示にしてから、表示する。
                        if (_nowDisplayingKeywordBubbleID != KeywordBubbleID.None)
                        {
                            // Only one keyword bubble is kept visible through this method, so the
                            // tracked one is hidden before the new one is shown.
                            nowDisplayingKeywordBubbleID = GetKeywordBubbleID(_nowDisplayingKeywordBubbleID);
                            EnableBubble(nowDisplayingKeywordBubbleID, 0);
                        }

                        EnableBubble(keywordBubbleID, 1);
                        _nowDisplayingKeywordBubbleID = keywordID;
                    }
                    else
                    {
                        // The bubble is hidden only if it is the current one, and tracking is
                        // cleared only in that case.
                        if (_nowDisplayingKeywordBubbleID == keywordID)
                        {
                            EnableBubble(keywordBubbleID, 0);
                            _nowDisplayingKeywordBubbleID = KeywordBubbleID.None;
                        }
                    }
                }
            }

            // 再描画
            Invalidate();
        }

        public int AddSongPoint(string songName, double pointX, double pointY)
        {
            int returnValueSomId = 0;

            // Adds the point at Z 0 in the normal colour. On failure 0 is returned and the counter
            // is not moved, so the next call tries the same ID.
            bool isSuccess = AddPoint(_nextSomId, pointX, pointY, 0.0, songName, _pointColor);
            if (isSuccess)
            {
                returnValueSomId = _nextSomId;
                _nextSomId ++;
            }

            return returnValueSomId;
        }


        /// <summary>
        /// バブルの情報を取得する
        /// </summary>
        /// <param name="id"></param>
        /// <param name="bubbleInfo"></param>
        /// <returns></returns>
        public bool GetKeywordBubbleInfo(KeywordBubbleID id, out KeywordBubbleInfo bubbleInfo)
        {
            bubbleInfo.dX = 0.0f;
            bubbleInfo.dX = 0.0f;
            bubbleInfo.KeywordName = null;
            bubbleInfo.MaxRadius = 0.0f;
            bubbleInfo.MinRadius = 0.0f;
            bubbleInfo.StdRadius = 0.0f;

            // TryGetValue assigns the whole struct, so on a miss the caller gets default values:
            // zero centre and radii, a null name, an empty colour and bubbleID 0.
            bool isSuccess = _keywordBubbleInfoList.TryGetValue(id, out bubbleInfo);

            return isSuccess;
        }

        /// <summary>
        /// 座標上の表示されているエリア
        /// </summary>
        public DiplayedAreaInfo DisplayedArea
        {
            get
            {
                // A cached copy that is refreshed only by InitializeImpressionMap and by zoom-end
                // handling.
                return _displayedArea;
            }
        }

        /// <summary>
        /// 座標上の表示されているエリア
        /// </summary>
        public DiplayedAreaInfo DisplayedRangeArea
        {
            get
            {
                // Unlike DisplayedArea, this asks the chart for its range on each read.
                DiplayedAreaInfo info = new DiplayedAreaInfo();

                GetRange(ref info.dxMin, ref info.dxMax, ref info.dyMin, ref info.dyMax, ref info.dzMin, ref info.dzMax);

                return info;
            }
        }

        /// <summary>
        /// 右矢印
        /// </summary>
        public void MoveRight()
        {
            // マッピング座標系の画面表示の位置をインパクトマッピング平面のX，Y軸方向へ平行移動させる。
            double wide = _displayedArea.dxMax - _displayedArea.dxMin;
            // Pans by 30% of the cached width. With the full view (-4 to 4) the width is 8, so the
            // view moves 2.4 units right; Abs keeps the sign fixed by direction.
            double newWide = wide * 0.3;
            Move(System.Math.Abs(newWide), 0.0, 0.0);
        }

        /// <summary>
        /// 左矢印
        /// </summary>
        public void MoveLeft()
        {
            // マッピング座標系の画面表示の位置をインパクトマッピング平面のX，Y軸方向へ平行移動させる。
            double wide = _displayedArea.dxMax - _displayedArea.dxMin;
            double newWide = wide * 0.3;
            // Same 30% step as MoveRight, with the offset negated to move left.
            Move(-System.Math.Abs(newWide), 0.0, 0.0);
        }

        /// <summary>
        /// 上矢印
        /// </summary>
        public void MoveUp()
        {
            // マッピング座標系の画面表示の位置をインパクトマッピング平面のX，Y軸方向へ平行移動させる。
            double wide = _displayedArea.dyMax - _displayedArea.dyMin;
            double newWide = wide * 0.3;
            // Uses the cached height; a full view moves up by 2.4.
            Move(0.0, System.Math.Abs(newWide), 0.0);
        }

        /// <summary>
        /// 下矢印
        /// </summary>
        public void MoveDown()
        {
            // マッピング座標系の画面表示の位置をインパクトマッピング平面のX，Y軸方向へ平行移動させる。
            double wide = _displayedArea.dyMax - _displayedArea.dyMin;
            double newWide = wide * 0.3;
            // Negated vertical step; a full view moves down by 2.4.
            Move(0.0, -System.Math.Abs(newWide), 0.0);
        }

        /// <summary>
        /// The keyword bubble shown through EnableKeywordBubble, or None; only that method changes
        /// it.
        /// </summary>
        private KeywordBubbleID _nowDisplayingKeywordBubbleID = KeywordBubbleID.None;
        #endregion 公開メソッド

        /// <summary>
        /// Font passed to SetPointLabelInfo; it is set only by the InitializeImpressionMap overload
        /// that takes label texts.
        /// </summary>
        string _fontFamilyName;

        /// <summary>
        /// Pending values that ZoomIn sets and that the next zoom-end event reports and then
        /// resets.
        /// </summary>
        KeywordBubbleID _zoomInKeywordBubbleId;

        bool _showLable;

        /// <summary>
        /// zoomIn 表示
        /// </summary>
        /// <param name="keywordId"></param>
        /// <param name="showLabel"></param>
        public void ZoomIn(KeywordBubbleID keywordId, bool showLabel)
        {
            KeywordBubbleInfo info = new KeywordBubbleInfo();

            bool isSuccess = false;
            // ZoomArea receives left, top, right, bottom; All zooms to the full square.
            if (keywordId == KeywordBubbleID.All)
            {
                isSuccess = ZoomArea(-4.0, 4.0, 4.0, -4.0);
            }
            else if(_keywordBubbleInfoList.TryGetValue(keywordId, out info))
            {
                // Frames the bubble's maximum radius plus a 0.5 margin. For Party (0.5, 1.5,
                // radius 1.2) this gives left -1.2, top 3.2, right 2.2, bottom -0.2.
                isSuccess = ZoomArea(info.dX - info.MaxRadius - 0.5, 
                                        info.dY + info.MaxRadius + 0.5, 
                                        info.dX + info.MaxRadius + 0.5, 
                                        info.dY - info.MaxRadius - 0.5);
            }

            if (isSuccess)
            {
                // The stored ID is what OnZoomEnd reports; it becomes None if the zoom failed or
                // the keyword has no entry.
                _zoomInKeywordBubbleId = keywordId;
            }
            else
            {
                _zoomInKeywordBubbleId = KeywordBubbleID.None;
            }

            // The label flag is stored whether or not the zoom succeeded.
            _showLable = showLabel;
        }


        /// <summary>
        /// 指定座標を含むバブルのうち、中心が最も近いバブルを取得する
        /// </summary>
        /// <param name="pointX"></param>
        /// <param name="pointY"></param>
        /// <returns></returns>
        private KeywordBubbleID GetBubbleIdByPointInfo(float pointX, float pointY)
        {
            KeywordBubbleID bubbleId = KeywordBubbleID.None;
            // 10 is larger than every MaxRadius set in this class apart from All (the largest is
            // 1.4), so the first containing bubble always passes the distance test.
            float distance = 10.0f;
            double pointXPos;
            double pointYPos;

            float computerdDisatance;
            foreach (KeywordBubbleID id in _keywordBubbleInfoList.Keys)
            {
                // All is skipped because it contains every point and would otherwise hide the real
                // bubbles.
                if (id != KeywordBubbleID.All)
                {
                    KeywordBubbleInfo info = new KeywordBubbleInfo();

                    if (_keywordBubbleInfoList.TryGetValue(id, out info))
                    {
                        pointXPos = System.Math.Pow(info.dX - pointX, 2.0);
                        pointYPos = System.Math.Pow(info.dY - pointY, 2.0);
                        // Euclidean distance to the centre. For point (0.5, -1.2), SlowSpeed is
                        // 0.3 away, Melancholy about 0.71 and HighSpeed about 0.91; all three
                        // contain the point and SlowSpeed is chosen.
                        computerdDisatance = (float)System.Math.Sqrt(pointXPos + pointYPos);

                        // バブルの最大半径内で、中心により近いバブルにする
                        if ((info.MaxRadius > computerdDisatance) && distance > computerdDisatance)
                        {
                            // Only a strictly closer bubble replaces the current one, so on a tie
                            // the bubble met first in enumeration is kept.
                            distance = computerdDisatance;
                            bubbleId = id;
                        }
                    }
                }
            }
            return bubbleId;
        }

        public KeywordBubbleID EnableBubbleByPointInfo(float pointX, float pointY)
        {
            KeywordBubbleID bubbleId;

            bubbleId = GetBubbleIdByPointInfo(pointX, pointY);
            // A hit shows that bubble and zooms to it with labels off. A miss returns All and
            // leaves the display unchanged.
            if (bubbleId != KeywordBubbleID.None)
            {
                EnableKeywordBubble(bubbleId, true);
                ZoomIn(bubbleId, false);
            }
            else
            {
                bubbleId = KeywordBubbleID.All;
            }
            return bubbleId;
        }

        public void Reset()
        {
            // Song points stay on the map; only the selection, the keyword bubble and the view
            // range are reset.
            ClearPointLabel();
            EnableKeywordBubble(KeywordBubbleID.None, false);
            SetRange(-1.0 * MAX_IMPRESSION_VALUE, MAX_IMPRESSION_VALUE,
                        -1.0 * MAX_IMPRESSION_VALUE, MAX_IMPRESSION_VALUE,
                        0.0, 0.0);
        }

        // キー曲の情報にIDを事前に設定しておく
        public KeywordBubbleID SetKeySongBubbleInfo(float dx, float dy)
        {
            // Hides an ordinary keyword bubble so the key-song bubble is not shown next to it; All
            // has no visible bubble of its own to hide here.
            if ( _nowDisplayingKeywordBubbleID != KeywordBubbleID.None &&
                 _nowDisplayingKeywordBubbleID != KeywordBubbleID.All)
            {
                EnableKeywordBubble(_nowDisplayingKeywordBubbleID, false);
            }

            if (_keywordBubbleInfoList.ContainsKey(KeywordBubbleID.KeySong))
            {
                // The old key-song entry is hidden and removed first, because AddBubbleInfoToList
                // uses Dictionary.Add, which throws on a duplicate key.
                EnableBubble(_keywordBubbleInfoList[KeywordBubbleID.KeySong].bubbleID, 0);
                _keywordBubbleInfoList.Remove(KeywordBubbleID.KeySong);
            }

            // Creates the key-song bubble hidden, with radii 1.0, 1.3 and 1.4; EnableKeySongBubble
            // shows it.
            AddBubbleInfoToList(KeywordBubbleID.KeySong, dx, dy, 1.0f, 1.3f, 1.4f, Color.SkyBlue);
            return KeywordBubbleID.KeySong;
        }

        public void EnableKeySongBubble(bool enabled)
        {
            KeywordBubbleInfo keySongBubbleInfo;

            bool isSuccess = _keywordBubbleInfoList.TryGetValue(KeywordBubbleID.KeySong, out keySongBubbleInfo);
            if (isSuccess)
            {
                // This path does not update _nowDisplayingKeywordBubbleID, so EnableKeywordBubble
                // does not track the key-song bubble when it is shown this way.
                EnableBubble(keySongBubbleInfo.bubbleID, enabled == true ? 1 : 0);
                if (enabled == true)
                {
                    // Zooms to the key-song bubble with labels off.
                    ZoomIn(KeywordBubbleID.KeySong, false);
                }

            }
        }

        public void DeleteUserBubbleInfo()
        {
            // Hidden before removal, because after Remove its chart bubble ID can no longer be
            // looked up.
            EnableKeySongBubble(false);
            _keywordBubbleInfoList.Remove(KeywordBubbleID.KeySong);

        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            this.JChartEvent += new AxJCHARTLib._DJChartEvents_JChartEventEventHandler(this.IxdavoImpressionMap_JChartEvent);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
