using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CyneRex.LogLibrary
{
    /// <summary>
    /// One internal error of the program, as the log window lists it
    /// </summary>
    public struct InternalErrorStruct
    {
        public enum ErrorType
        {
            Bug
        }

        public ErrorType Type;
        public string Message;
        /// <summary>What the program was doing</summary>
        public string Action;
        /// <summary>What it was working on</summary>
        public string Subject;
        /// <summary>Colour of the line (an Enums.Log.LogColor of the interfaces library)</summary>
        public Enum Color;
        public DateTime Time;
    }

    /// <summary>
    /// The program's record of internal errors, kept for the log window: the latest <see cref="Capacity"/> of them
    /// </summary>
    public static class InternalError
    {
        public const int Capacity = 1000;

        private static readonly ConcurrentQueue<InternalErrorStruct> Queue = new ConcurrentQueue<InternalErrorStruct>();

        public static void PutError(InternalErrorStruct.ErrorType type, string message, string action, string subject, Enum color)
        {
            Queue.Enqueue(new InternalErrorStruct
            {
                Type = type, Message = message, Action = action, Subject = subject, Color = color, Time = DateTime.Now
            });
            while (Queue.Count > Capacity && Queue.TryDequeue(out _))
            {
            }
        }

        /// <summary>The recorded errors, oldest first</summary>
        public static IReadOnlyList<InternalErrorStruct> Errors => Queue.ToArray();
    }
}
