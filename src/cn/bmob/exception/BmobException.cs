/*
 * Carries a Bmob failure, either as a Status, a message, a wrapped exception, or a message with a
 * cause.
 */
using System;
using System.Net.Sockets;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.json;
using cn.bmob.response;
namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(Status status) : base(status.ToString())
        {
            this.status = status;
        }

        public BmobException(String msg) : base(msg)
        {
        }

        public BmobException(Exception real) : base(real.Message, real)
        {
        }

        public BmobException(String msg, Exception real) : base(msg, real)
        {
        }
        /// <summary>
        /// Only the Status constructor sets this; the other constructors leave it at its default
        /// value.
        /// </summary>
        public  Status status { get; private set; }
    }
}
