/*
 * An exception that carries a string error code alongside the usual message.
 */
using System;

namespace DalleVel
{
    public class MelvefenException : Exception
    {
        private string _errorcode;

        /// <summary>
        /// Without a message argument, Message falls back to the base Exception's default text.
        /// </summary>
        public MelvefenException(string ErrorCode)
        {
            _errorcode = ErrorCode;
        }

        public MelvefenException(string ErrorCode, string message)
            : base(message)
        {
            _errorcode = ErrorCode;
        }

        public string Errorcode
        {
            get { return _errorcode; }
            set { _errorcode = value; }
        }
    }
}
