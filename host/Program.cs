/*
 * Drives the host from standard input. A background reader thread queues each line, and the main
 * loop runs one queued command and prints its output, or else steps one frame. It stops when the
 * game asks to quit or input has ended.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) commands.Add(line);
                // At end of input the queue is closed, so IsCompleted turns true once the
                // remaining commands are taken.
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            GameHost.Start();
            while (!Application.quitRequested && !commands.IsCompleted)
            {
                string command;
                if (commands.TryTake(out command)) Console.Write(GameHost.Execute(command));
                else GameHost.Frame();
            }
        }
    }
}
