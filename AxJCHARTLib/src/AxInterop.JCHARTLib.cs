/*
 * Wraps a COM charting control in a managed control class so that forms code can add, move, color,
 * label and zoom points, bubbles and type labels. AxJChart keeps the control's interface in ocx,
 * which AttachInterfaces fills from GetOcx. Every public method checks ocx first and throws
 * InvalidActiveXStateException while it is null; otherwise it forwards its arguments unchanged and
 * returns the control's result. CreateSink reads ocx, so it works only after AttachInterfaces has
 * set it, and it connects an AxJChartEventMulticaster as the sink for the control's event
 * interface. Each JChartEvent call reaching the multicaster is packed into a
 * _DJChartEvents_JChartEventEvent and handed to AxJChart.RaiseOnJChartEvent, which raises the
 * managed JChartEvent for subscribers.
 */
namespace AxJCHARTLib {


    
    /// <summary>
    /// DefaultEvent makes the designer treat JChartEvent as the event it wires by default. The
    /// CLSID in ClsidAttribute is the same value the constructor passes to the base, so the two
    /// must be changed together.
    /// </summary>
    [System.ComponentModel.DefaultEvent("JChartEvent")]
    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{1be5da52-f5bb-477a-be83-7f0b15d4f339}")]
    public class AxJChart : JChartStandIn.JChartHost {
        
        /// <summary>
        /// Holds the control's typed interface. It is null until AttachInterfaces casts GetOcx's
        /// result, and it stays null if that cast throws, which makes every wrapper method throw
        /// InvalidActiveXStateException.
        /// </summary>
        private JCHARTLib._DJChart ocx;
        
        /// <summary>
        /// Sink object created in CreateSink and handed to the control; this field holds a
        /// reference to it while the connection is open.
        /// </summary>
        private AxJChartEventMulticaster eventMulticaster;
        
        /// <summary>
        /// DetachSink disconnects the event connection through this cookie. If CreateSink failed
        /// before assigning it, it is still null, so Disconnect throws and DetachSink catches that
        /// exception.
        /// </summary>
        private ConnectionPointCookie cookie;
        
        /// <summary>
        /// The CLSID string here matches ClsidAttribute above, written without braces.
        /// </summary>
        public AxJChart() : 
                base("1be5da52-f5bb-477a-be83-7f0b15d4f339") {
        }
        
        /// <summary>
        /// Raised through RaiseOnJChartEvent once for each callback the multicaster receives; the
        /// sender is this control, not the COM object.
        /// </summary>
        public event AxJCHARTLib._DJChartEvents_JChartEventEventHandler JChartEvent;
        
        /// <summary>
        /// As in every wrapper below, the guard runs before any COM call. A call made before
        /// AttachInterfaces has succeeded therefore fails with InvalidActiveXStateException naming
        /// this method, not with a NullReferenceException. bEnable is an int passed through
        /// unchanged, not a bool.
        /// </summary>
        public virtual bool EnableBubble(short sID, int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EnableBubble(sID, bEnable);
            return returnValue;
        }
        
        /// <summary>
        /// Applies to all bubbles at once; this wrapper is void, so the caller gets no success flag
        /// back.
        /// </summary>
        public virtual void EnableAllBubble(int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableAllBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableAllBubble(bEnable);
        }
        
        /// <summary>
        /// The three coordinates go to the control as doubles in x, y, z order, and the control's
        /// bool result is returned as is.
        /// </summary>
        public virtual bool SetBubble(short sID, double dX, double dY, double dZ) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetBubble(sID, dX, dY, dZ);
            return returnValue;
        }
        
        public virtual bool SetBubbleRadius(short sID, double dRadius) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBubbleRadius", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetBubbleRadius(sID, dRadius);
            return returnValue;
        }
        
        /// <summary>
        /// All six bounds are ref parameters. The caller's current values are passed in, and
        /// whatever the control writes back is visible in the caller's variables after the call, as
        /// min/max pairs for x, y and z.
        /// </summary>
        public virtual bool GetDisplayArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetDisplayArea", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetDisplayArea(ref pdxMin, ref pdxMax, ref pdyMin, ref pdyMax, ref pdzMin, ref pdzMax);
            return returnValue;
        }
        
        /// <summary>
        /// Same ref pattern and argument order as GetDisplayArea, reading a separate set of bounds
        /// from the control.
        /// </summary>
        public virtual bool GetValidArea(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetValidArea", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetValidArea(ref pdxMin, ref pdxMax, ref pdyMin, ref pdyMax, ref pdzMin, ref pdzMax);
            return returnValue;
        }
        
        public virtual bool EnablePoint(int dwID, int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnablePoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EnablePoint(dwID, bEnable);
            return returnValue;
        }
        
        /// <summary>
        /// The count comes straight from the control on each call; the wrapper keeps no point list
        /// or cached count of its own.
        /// </summary>
        public virtual int GetEnablePointCnt() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetEnablePointCnt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetEnablePointCnt();
            return returnValue;
        }
        
        /// <summary>
        /// Colors throughout this class are plain ints forwarded without any conversion, for
        /// example from System.Drawing.Color. Callers must build the int in the form the control
        /// expects.
        /// </summary>
        public virtual void SetBkGndColor(int ulRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBkGndColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetBkGndColor(ulRGB);
        }
        
        public virtual int GetEnableLabelCnt() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetEnableLabelCnt", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int returnValue = this.ocx.GetEnableLabelCnt();
            return returnValue;
        }
        
        /// <summary>
        /// Both arguments are ref, so the control can write a count and an ID back into the
        /// caller's variables.
        /// </summary>
        public virtual bool GetEnableLabelID(ref int plCnt, ref int pdwID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetEnableLabelID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetEnableLabelID(ref plCnt, ref pdwID);
            return returnValue;
        }
        
        public virtual bool SetPointRadius(short sRadius) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPointRadius", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetPointRadius(sRadius);
            return returnValue;
        }
        
        /// <summary>
        /// The face name string is marshaled to the control by interop. The three color ints follow
        /// the same pass-through rule as SetBkGndColor.
        /// </summary>
        public virtual bool SetPointLabelInfo(short nHeight, string lpszFace, int ulTextRGB, int ulBackRGB, int ulFrameRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPointLabelInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetPointLabelInfo(nHeight, lpszFace, ulTextRGB, ulBackRGB, ulFrameRGB);
            return returnValue;
        }
        
        public virtual bool GetPointRadius(ref short psRadius) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPointRadius", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetPointRadius(ref psRadius);
            return returnValue;
        }
        
        /// <summary>
        /// pstrFace is a ref string, so the control may replace the caller's string with another
        /// instance. The other four outputs come back into the caller's variables the same way.
        /// </summary>
        public virtual bool GetPointLabelInfo(ref short pnHeight, ref string pstrFace, ref int pulTextRGB, ref int pulBackRGB, ref int pulFrameRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPointLabelInfo", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetPointLabelInfo(ref pnHeight, ref pstrFace, ref pulTextRGB, ref pulBackRGB, ref pulFrameRGB);
            return returnValue;
        }
        
        public virtual bool SetAllPointColor(int ulRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAllPointColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetAllPointColor(ulRGB);
            return returnValue;
        }
        
        /// <summary>
        /// The caller chooses dwID, and DeletePoint, SetLabel, SetPoint, SetPointColor,
        /// EnablePoint, Zoom and AddBubble use that int to address the same point later. Any
        /// handling of a duplicate ID is left to the control and reported only through the bool
        /// result.
        /// </summary>
        public virtual bool AddPoint(int dwID, double dX, double dY, double dZ, string lpLabel, int ulRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddPoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.AddPoint(dwID, dX, dY, dZ, lpLabel, ulRGB);
            return returnValue;
        }
        
        public virtual bool DeletePoint(int dwID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeletePoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.DeletePoint(dwID);
            return returnValue;
        }
        
        public virtual bool DeleteAllPoint() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteAllPoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.DeleteAllPoint();
            return returnValue;
        }
        
        public virtual bool ClearData() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.ClearData();
            return returnValue;
        }
        
        public virtual bool SetLabel(int dwID, string lpLabel) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetLabel(dwID, lpLabel);
            return returnValue;
        }
        
        /// <summary>
        /// Unlike SetLabel, this wrapper is void, so no result comes back for the given dwID.
        /// </summary>
        public virtual void EnableLabel(int dwID, int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableLabel(dwID, bEnable);
        }
        
        public virtual void EnableAllLabel(int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableAllLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableAllLabel(bEnable);
        }
        
        public virtual bool SetPoint(int dwID, double dX, double dY, double dZ) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetPoint(dwID, dX, dY, dZ);
            return returnValue;
        }
        
        public virtual bool SetPointColor(int dwID, int ulRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetPointColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetPointColor(dwID, ulRGB);
            return returnValue;
        }
        
        /// <summary>
        /// Zoom addresses a point by its dwID, while ZoomArea takes explicit bounds; ZoomCancel
        /// below takes no arguments.
        /// </summary>
        public virtual bool Zoom(int dwID, double dRadius) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Zoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.Zoom(dwID, dRadius);
            return returnValue;
        }
        
        public virtual bool ZoomArea(double dLeft, double dTop, double dRight, double dBottom) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ZoomArea", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.ZoomArea(dLeft, dTop, dRight, dBottom);
            return returnValue;
        }
        
        public virtual void ZoomCancel() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ZoomCancel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ZoomCancel();
        }
        
        public virtual bool EnableZoom(int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableZoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.EnableZoom(bEnable);
            return returnValue;
        }
        
        /// <summary>
        /// Takes the six bounds in the same x, y, z min/max order in which GetRange reads them
        /// back.
        /// </summary>
        public virtual bool SetRange(double dxMin, double dxMax, double dyMin, double dyMax, double dzMin, double dzMax) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetRange(dxMin, dxMax, dyMin, dyMax, dzMin, dzMax);
            return returnValue;
        }
        
        /// <summary>
        /// The window handle is passed as a 32-bit int, as the interface declares it, not as an
        /// IntPtr.
        /// </summary>
        public virtual bool GetMapHandle(int hWnd) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetMapHandle", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetMapHandle(hWnd);
            return returnValue;
        }
        
        /// <summary>
        /// ulConfig is forwarded as a plain int; this class defines no flag values for it, and
        /// SetAutoZoom below works the same way.
        /// </summary>
        public virtual void SetMouseEvent(int ulConfig) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetMouseEvent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetMouseEvent(ulConfig);
        }
        
        public virtual void SetAutoZoom(int ulConfig) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetAutoZoom", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetAutoZoom(ulConfig);
        }
        
        /// <summary>
        /// pusID is ref, so the control can write the new type label's ID into it.
        /// SetTypeLabelPoint, SetTypeLabelColor, DeleteTypeLabel and EnableTypeLabel all take a
        /// short ID of that same type.
        /// </summary>
        public virtual bool AddTypeLabel(string lpLabel, int ulTextRGB, int ulBackRGB, int ulFrameRGB, ref short pusID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddTypeLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.AddTypeLabel(lpLabel, ulTextRGB, ulBackRGB, ulFrameRGB, ref pusID);
            return returnValue;
        }
        
        public virtual void SetTypeLabelPoint(short sID, double dX, double dY, double dZ) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetTypeLabelPoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetTypeLabelPoint(sID, dX, dY, dZ);
        }
        
        public virtual void SetTypeLabelColor(short sID, int ulTextRGB, int ulBackRGB, int ulFrameRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetTypeLabelColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetTypeLabelColor(sID, ulTextRGB, ulBackRGB, ulFrameRGB);
        }
        
        public virtual bool DeleteTypeLabel(short sID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteTypeLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.DeleteTypeLabel(sID);
            return returnValue;
        }
        
        public virtual void DeleteAllTypeLabel() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteAllTypeLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteAllTypeLabel();
        }
        
        public virtual void EnableTypeLabel(short sID, int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableTypeLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableTypeLabel(sID, bEnable);
        }
        
        public virtual void EnableAllTypeLabel(int bEnable) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnableAllTypeLabel", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.EnableAllTypeLabel(bEnable);
        }
        
        public virtual bool GetRange(ref double pdxMin, ref double pdxMax, ref double pdyMin, ref double pdyMax, ref double pdzMin, ref double pdzMax) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetRange", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.GetRange(ref pdxMin, ref pdxMax, ref pdyMin, ref pdyMax, ref pdzMin, ref pdzMax);
            return returnValue;
        }
        
        public virtual void DeleteAllBubble() {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteAllBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DeleteAllBubble();
        }
        
        /// <summary>
        /// The three offsets, one per axis, are forwarded with no range check.
        /// </summary>
        public virtual void Move(double dxOffset, double dyOffset, double dzOffset) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Move", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Move(dxOffset, dyOffset, dzOffset);
        }
        
        /// <summary>
        /// AddBubble ties a bubble to a point's int dwID, while AddBubblePoint places it at
        /// explicit coordinates. Both pass psID by ref for the control to fill, and that short ID
        /// is the one SetBubble, SetBubbleRadius, SetBubbleColor, EnableBubble and DeleteBubble
        /// take.
        /// </summary>
        public virtual bool AddBubble(int dwID, double dRadius, int ulRGB, ref short psID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.AddBubble(dwID, dRadius, ulRGB, ref psID);
            return returnValue;
        }
        
        public virtual bool AddBubblePoint(double dX, double dY, double dZ, double dRadius, int ulRGB, ref short psID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AddBubblePoint", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.AddBubblePoint(dX, dY, dZ, dRadius, ulRGB, ref psID);
            return returnValue;
        }
        
        public virtual bool DeleteBubble(short sID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteBubble", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.DeleteBubble(sID);
            return returnValue;
        }
        
        public virtual bool SetBubbleColor(short sID, int ulRGB) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBubbleColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetBubbleColor(sID, ulRGB);
            return returnValue;
        }
        
        /// <summary>
        /// sCount and a single short passed by ref go to the control together; the wrapper does not
        /// compare sCount with anything.
        /// </summary>
        public virtual bool SetBubbleOrder(short sCount, ref short psID) {
            if ((this.ocx == null)) {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetBubbleOrder", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool returnValue = this.ocx.SetBubbleOrder(sCount, ref psID);
            return returnValue;
        }
        
        /// <summary>
        /// Uses this.ocx as the event source, so it depends on AttachInterfaces having run first.
        /// Any exception, including a failed connection, is swallowed and leaves cookie unset, and
        /// then no control events reach JChartEvent.
        /// </summary>
        protected override void CreateSink() {
            try {
                // The multicaster gets this control as its parent so its callbacks can reach
                // RaiseOnJChartEvent.
                this.eventMulticaster = new AxJChartEventMulticaster(this);
                // typeof(_DJChartEvents) names the event interface the multicaster implements,
                // which is the interface this connection is made for.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(JCHARTLib._DJChartEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Every exception is caught here, including the one that occurs when cookie is still null
        /// because CreateSink failed.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The explicit cast throws if the object from GetOcx does not implement _DJChart. The
        /// catch then leaves ocx null, and the wrapper methods report that through
        /// InvalidActiveXStateException.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((JCHARTLib._DJChart)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// The null check skips the call when no handler is subscribed. sender is whatever the
        /// multicaster passes, which is the parent AxJChart.
        /// </summary>
        internal void RaiseOnJChartEvent(object sender, AxJCHARTLib._DJChartEvents_JChartEventEvent e) {
            if ((this.JChartEvent != null)) {
                this.JChartEvent(sender, e);
            }
        }
    }
    
    /// <summary>
    /// Carries one callback's six arguments to managed handlers as public, writable fields. All
    /// handlers on the event receive the same instance, so a change made by one handler is seen by
    /// the next.
    /// </summary>
    public class _DJChartEvents_JChartEventEvent {
        
        public int nActionID;
        
        public int dwID;
        
        public int nX;
        
        public int nY;
        
        public double dX;
        
        public double dY;
        
        /// <summary>
        /// Copies nActionID, dwID, the int pair nX, nY and the double pair dX, dY exactly as the
        /// control supplied them, with no conversion.
        /// </summary>
        public _DJChartEvents_JChartEventEvent(int nActionID, int dwID, int nX, int nY, double dX, double dY) {
            this.nActionID = nActionID;
            this.dwID = dwID;
            this.nX = nX;
            this.nY = nY;
            this.dX = dX;
            this.dY = dY;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None stops interop from generating a class interface, so COM reaches this
    /// object only through the interfaces it implements, here _DJChartEvents.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxJChartEventMulticaster : JCHARTLib._DJChartEvents {
        
        /// <summary>
        /// Back reference to the control that created this sink; every event is forwarded to it.
        /// </summary>
        private AxJChart parent;
        
        public AxJChartEventMulticaster(AxJChart parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// The control calls this through _DJChartEvents. It builds a new event object for each
        /// call and raises it on the parent with the parent as sender. There is no catch here, so
        /// an exception thrown by a managed handler leaves this method.
        /// </summary>
        public virtual void JChartEvent(int nActionID, int dwID, int nX, int nY, double dX, double dY) {
            AxJCHARTLib._DJChartEvents_JChartEventEvent e = new AxJCHARTLib._DJChartEvents_JChartEventEvent(nActionID, dwID, nX, nY, dX, dY);
            this.parent.RaiseOnJChartEvent(parent, e);
        }
    }

    /// <summary>
    /// Handler signature for JChartEvent; its argument type is a plain class, not an EventArgs
    /// subclass.
    /// </summary>
    public delegate void _DJChartEvents_JChartEventEventHandler(object sender, _DJChartEvents_JChartEventEvent e);
}
