/*
 * Logs through static helpers that name each log4net logger after the calling method, and
 * exercises them from a console loop. Each Error, Info and Warn call walks the stack to build a
 * name such as log4nettest.Program.Main, gets that logger from LogManager and forwards the message
 * and any exception. Main logs an error, a caught exception and an info line on each of 10000
 * rounds.
 */
using System;
using System.Diagnostics;
using log4net;

namespace log4nettest
{
    public static class Log
    {
        public static void Error(object message)
        {
            // The logger is looked up on every call rather than cached, so its name follows the
            // current caller.
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Error(message);
        }

        public static void Error(object message, Exception exception)
        {
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Error(message, exception);
        }

        public static void Info(object message)
        {
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Info(message);
        }

        public static void Info(object message, Exception ex)
        {
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Info(message, ex);
        }

        public static void Warn(object message)
        {
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Warn(message);
        }

        public static void Warn(object message, Exception ex)
        {
            ILog log = LogManager.GetLogger(GetCurrentMethodFullName());
            log.Warn(message, ex);
        }

        /// <summary>
        /// 获取当前方法名
        /// </summary>
        private static string GetCurrentMethodFullName()
        {
            try
            {
                // Frame 0 is this method and frame 1 the Log wrapper, so index 2 is the caller;
                // from Main via Log.Error the result is log4nettest.Program.Main.
                int i = 2;
                StackTrace stackTrace = new StackTrace();
                int frameCount = stackTrace.FrameCount;
                StackFrame stackFrame;
                string declaringTypeFullName;
                // Frames whose declaring type name ends in Exception are skipped, up to the last
                // frame.
                do
                {
                    stackFrame = stackTrace.GetFrame(i++);
                    declaringTypeFullName = stackFrame.GetMethod().DeclaringType.ToString();
                }
                while (declaringTypeFullName.EndsWith("Exception") && i < frameCount);
                string name = stackFrame.GetMethod().Name;

                return declaringTypeFullName + "." + name;
            }
            catch
            {
                // Any failure in the walk, such as a missing frame or declaring type, yields null
                // as the name.
                return null;
            }
        }
    }

    
    class Program
    {
        private static void Main(string[] args)
        {
           
            for (int i = 0; i < 10000; i++)
            {
                Log.Error("error++++配置文件的名字，文件路径相对于应用程序目录");               
                    try
                    {
                        int[] list = new int[2];
                        // Index 3 lies outside the two-element array, so this throws
                        // IndexOutOfRangeException on every round.
                        list[3] = 2;
                    }
                    catch (System.Exception e)
                    {
                        Log.Error(e.Message, e);
                    }

                    Log.Info("info++++配置文件的名字，文件路径相对于应用程序目录");
              

            }

            Console.Write("ok");
            Console.Read();
        }
    }
}
