/*
 * Immutable event argument types for cross-fade file processing. One reports completion with a
 * result code, the other reports progress as a current and a maximum count, and both carry the
 * processing type.
 */
using System;

namespace Zalnodor.Music.File
{
    public class CrossFadeFileCompetedEventArgs : EventArgs
    {
        private CrossFadeFileProcType _prcoType;
        /// <summary>
        /// The Unknown default is always replaced by the constructor argument.
        /// </summary>
        private CrossFadeFileResultCode _result = CrossFadeFileResultCode.Unknown;

        public CrossFadeFileCompetedEventArgs(CrossFadeFileResultCode result, CrossFadeFileProcType type)
        {
            _result = result;
            _prcoType = type;
        }

        public CrossFadeFileResultCode Result
        {
            get { return _result; }
        }

        public CrossFadeFileProcType ProcType
        {
            get { return _prcoType; }
        }
    }

    public class CrossFadeFileProgressChangedEventArgs : EventArgs
    {
        private int _now;
        private int _max;
        private CrossFadeFileProcType _procType;

        public CrossFadeFileProgressChangedEventArgs(int now, int max, CrossFadeFileProcType type)
        {
            _now = now;
            _max = max;
            _procType = type;
        }

        /// <summary>
        /// Now and Max are stored exactly as passed; nothing here checks that Now stays within Max.
        /// </summary>
        public int Now
        {
            get { return _now; }
        }

        public int Max
        {
            get { return _max; }
        }

        public CrossFadeFileProcType ProcType
        {
            get { return _procType; }
        }
    }
}
