using System;

namespace Zalnodor.Music.Player
{
    /// <summary>
    /// プレビューの現在位置の変更通知に渡す引数
    /// </summary>
    public class CrossfadePreviewCurrentPositionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// プレビュー再生位置
        /// </summary>
        private double _currentPosition;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="currentPosition"></param>
        public CrossfadePreviewCurrentPositionChangedEventArgs(double currentPosition)
        {
            // Position in the player's seconds, not truncated as in WMPWrapper.
            _currentPosition = currentPosition;
        }

        /// <summary>
        /// プレビュー位置
        /// </summary>
        public double CurrentPosition
        {
            get { return _currentPosition; }
        }
    }

    /// <summary>
    /// プレビューの再生状態の変更通知に渡す引数
    /// </summary>
    public class CrossfadePreviewPlayStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 再生状態
        /// </summary>
        private CrossfadePreviewPlayState _state;
        /// <summary>
        /// 停止状態
        /// </summary>
        private CrossfadePreviewStopType _stopType;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="newState"></param>
        public CrossfadePreviewPlayStateChangedEventArgs(CrossfadePreviewPlayState newState, CrossfadePreviewStopType stopType)
        {
            _state = newState;
            // The stop type is Empty unless the state is Stop.
            _stopType = stopType;
        }

        /// <summary>
        /// 再生状態
        /// </summary>
        public CrossfadePreviewPlayState PlayState
        {
            get { return _state; }
        }

        /// <summary>
        /// 停止状態
        /// </summary>
        public CrossfadePreviewStopType StopType
        {
            get { return _stopType; }
        }
    }
}
