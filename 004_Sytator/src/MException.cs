/*
 * Exception type raised by this library; Throw fills numbered placeholders in the message from its
 * arguments and then throws.
 */
using System;



namespace Sytator
{
    /// <summary>
    /// 例外処理
    /// </summary>
    internal class MException : Exception
    {
        /// <summary>
        /// 例外の発生
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public static void Throw(string msg, params object[] args)
        {
            if (null != args)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    // Each "{i}" becomes args[i].ToString(); for example, "size {0}" with argument
                    // 5 becomes "size 5".
                    msg = msg.Replace("{" + i + "}", args[i].ToString());
                }
            }
            throw new MException(msg);
        }

        /// <summary>
        /// 「例外」クラスを初期化
        /// </summary>
        public MException()
        {
        }

        /// <summary>
        /// 「例外」クラスを初期化
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public MException(string msg)
            : base(msg)
        {
        }


    }
}
