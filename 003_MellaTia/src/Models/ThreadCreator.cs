/*
 * Starts an external program on a new thread, so the caller returns right after the thread starts.
 * ThreadCreator builds a ProcessToThread holding a path and optional arguments and runs its
 * OpenProcess on a fresh thread; the first constructor also marks the given AppButton. OpenProcess
 * starts the program only when the file exists and never waits for it to exit.
 */
using MellaTia.Service;
using MellaTia.Views;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MellaTia.Models
{
    public class ThreadCreator
    {
        public ThreadCreator(string exePath, AppButton app)
        {
            ProcessToThread processCreator = new ProcessToThread(exePath);
            // A new Thread is a foreground thread by default, so the application does not exit
            // before the start attempt completes.
            Thread t = new Thread(processCreator.OpenProcess);
            t.Start();
            // Set on every start, whether the thread has run yet or has already finished.
            app.HasNewProcessStartet = true;
        }

        /// <summary>
        /// This constructor marks no button, so launches with arguments leave HasNewProcessStartet
        /// unchanged.
        /// </summary>
        public ThreadCreator(string exePath, string args)
        {
            ProcessToThread processCreator = new ProcessToThread(exePath, args);
            Thread t = new Thread(processCreator.OpenProcess);
            t.Start();
        }
    }
    public class ProcessToThread 
    {
        private readonly string exePath;
        /// <summary>
        /// Stays null when the one-argument constructor is used, which sends OpenProcess to the
        /// plain start below.
        /// </summary>
        private readonly string args;

        public ProcessToThread(string exePath)
        {
            this.exePath = exePath;
        }
        public ProcessToThread(string exePath, string args)
        {
            this.exePath = exePath;
            this.args = args;
        }
        public void OpenProcess()
        {
            // Disposing the Process at the end of this block releases only its handle; the started
            // program keeps running.
            using (Process process = new Process())
            {        
                // A failed start, with or without arguments, is written to the log and ends this
                // thread quietly.
                if (File.Exists(exePath) && !string.IsNullOrWhiteSpace(args))
                {
                    process.StartInfo.Arguments = args;
                    process.StartInfo.FileName = exePath;
                    try
                    {
                        process.Start();
                        // Returning here keeps the second block from starting the same program
                        // again without arguments.
                        return;
                    }
                    catch (System.Exception e)
                    {
                        Log.Write(exePath + ": " + e.Message, LogLevel.Error);
                        return;

                    }
                }
                // Reached when args is null, empty or only whitespace; args of " " starts the
                // program with no arguments, and a missing file does nothing and logs nothing.
                if (File.Exists(exePath))
                {
                    process.StartInfo.FileName = exePath;
                    try
                    {
                        process.Start();
                    }
                    catch (System.Exception e)
                    {
                        Log.Write(exePath + ": " + e.Message, LogLevel.Error);
                    }
                }
            }
        }

        
    }
}
