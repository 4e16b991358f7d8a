/*
 * Turns each base-service operation into a text command sent through a CommandCenter Instance and
 * reads the reply back. Every method first clears the Instance error flag. On a void Instance it
 * sets the flag and returns a default value. Otherwise it builds a message from the Instance
 * address, the command name and key/value argument pairs, then sends it with SendMessageWait. The
 * reply is converted with ZPConverter, and the conversion error flag becomes the Instance error
 * flag. Callers must read ErrorDetected right after each call, because the next call resets it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CyneRex.Communication.BaseService
{
    using CyneRex.CommandCenter;

    /// <summary>
    /// Internal: used only by BaseServiceViaCommandCenter in this assembly, as extension methods on
    /// Instance.
    /// </summary>
    internal static class InstanceExtensions
    {
        public static void BaseService_ActivateForm(this Instance instance, int port)
        {
            // Reset first so the flag reflects only this command, not an earlier one.
            instance.SetErrorDetected(false);

            // A void Instance has nothing to send to. The command is skipped and reported as an
            // error.
            if (!instance.IsVoid)
            {
                // Arguments travel as alternating name/value strings after the command name; the
                // command name matches the wrapper method it serves.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_ActivateForm",
                    @"port", port.ToString());
                // Blocks until a reply arrives or times out. The timeout flag is passed to the
                // converter, which folds it into conversionError.
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                // The void commands still convert the reply to a string. The result is discarded
                // and only the conversion error flag is kept, so a timeout or bad reply still gets
                // flagged.
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_CloseForm(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_CloseForm",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static bool BaseService_Contains(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_Contains",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                // The reply is parsed as a boolean. When the Instance is void, false is returned
                // with the flag set, so false alone does not tell "not contained" from "failed".
                var result = instance.ZPConverter.ConvertToBoolean(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return default(bool);
            }
        }
        public static int BaseService_Count(this Instance instance)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                // Commands without arguments send one empty name/value pair, so CreateMessage
                // always receives at least one pair.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_Count",
                    @"", @"");
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                var result = instance.ZPConverter.ConvertToInt(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return default(int);
            }
        }
        public static void BaseService_CreateForm(this Instance instance, int port, Point location, Size size)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                // Point and Size are flattened into four separate integer arguments. For location
                // (10, 20) and size (300, 200), it sends locationX=10, locationY=20,
                // sizeWidth=300, sizeHeight=200.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_CreateForm",
                    @"port", port.ToString(), @"locationX", location.X.ToString(), @"locationY", location.Y.ToString(), @"sizeWidth", size.Width.ToString(), @"sizeHeight", size.Height.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static System.IntPtr BaseService_GetHandle(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_GetHandle",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                // The handle comes back as an int and is widened to IntPtr, so only 32-bit values
                // can be carried.
                var result = new System.IntPtr(instance.ZPConverter.ConvertToInt(response, instance.Transfer, timeout, out bool conversionError));
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return System.IntPtr.Zero;
            }
        }
        public static byte[] BaseService_GetInstanceSnapshot(this Instance instance, int port, out Size instanceSize)
        {
            // Set up front so every exit path, including the null returns, leaves a defined size.
            instanceSize = Size.Empty;
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_GetInstanceSnapshot",
                    @"port", port.ToString());                
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                var str = instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);

                // Splits at the first line break only (count 2). The first line holds the size,
                // and any later line breaks stay inside the byte-array text.
                var parts = str.Split(new string[] { "\r\n", "\n" }, 2, StringSplitOptions.None);
                if (parts.Length == 2)
                {
                    // The size is sent as a point and cast to Size, so X becomes Width and Y
                    // becomes Height.
                    instanceSize = (Size)instance.ZPConverter.ConvertToPoint(parts[0], instance.Transfer, timeout, out conversionError);
                    // Later conversions only ever raise the flag. A success here does not clear an
                    // error already recorded for the string reply.
                    if (conversionError)
                        instance.SetErrorDetected(true);

                    var bytes = instance.ZPConverter.ConvertToByteArray(parts[1], instance.Transfer, timeout, out conversionError);
                    if (conversionError)
                        instance.SetErrorDetected(true);

                    return bytes;
                }
            }
            // Reached when the Instance is void or the reply had no line break. Both cases report
            // an error and return null.
            instance.SetErrorDetected(true);
            return null;
        }
        public static System.IntPtr BaseService_GetServerFormHandle(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_GetServerFormHandle",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                var result = new System.IntPtr(instance.ZPConverter.ConvertToInt(response, instance.Transfer, timeout, out bool conversionError));
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return System.IntPtr.Zero;
            }
        }
        public static Point BaseService_GetServerFormLocation(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_GetServerFormLocation",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                // On a void Instance, Point.Empty (0, 0) is returned with the error flag set.
                var result = instance.ZPConverter.ConvertToPoint(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return Point.Empty;
            }
        }
        public static void BaseService_HideServerForm(this Instance instance, int port)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_HideServerForm",
                    @"port", port.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_HideServerForms(this Instance instance)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_HideServerForms",
                    @"", @"");
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_ProcessStarted(this Instance instance, IEnumerable<int> ids)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                // The ids are joined with semicolons: {3, 7, 12} sends "3;7;12", and an empty
                // sequence sends "". A null sequence makes string.Join throw before anything is
                // sent.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_ProcessStarted",
                    @"ids", string.Join<int>(@";", ids));
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_ProcessStopped(this Instance instance, int pid)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_ProcessStopped",
                    @"pid", pid.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_ShowServerForm(this Instance instance, int port, int x, int y)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_ShowServerForm",
                    @"port", port.ToString(), @"x", x.ToString(), @"y", y.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static void BaseService_ShowServerForms(this Instance instance, int[] ports, int x, int y, int shiftX, int shiftY)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                // The ports are joined with semicolons like the ids above, with the start position
                // and per-form shift sent as separate integers.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_ShowServerForms",
                    @"ports", string.Join<int>(@";", ports), @"x", x.ToString(), @"y", y.ToString(), @"shiftX", shiftX.ToString(), @"shiftY", shiftY.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
        public static bool BaseService_TestConnection(this Instance instance)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseService_TestConnection",
                    @"", @"");
                // The remote side is asked to confirm it is responsive. A timed-out reply surfaces
                // through conversionError rather than as an exception.
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                var result = instance.ZPConverter.ConvertToBoolean(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
                return result;
            }
            else
            {
                instance.SetErrorDetected(true);
                return default(bool);
            }
        }
        public static void BaseServiceUIConfigurator_SetProxy(this Instance instance, string proxy)
        {
            instance.SetErrorDetected(false);

            if (!instance.IsVoid)
            {
                // Calling ToString on the string means a null proxy throws NullReferenceException
                // here, before any message is sent.
                string message__ = CommandTransfer.CreateMessage(instance.Address, @"BaseServiceUIConfigurator_SetProxy",
                    @"proxy", proxy.ToString());
                var response = instance.Transfer.SendMessageWait(message__, out bool timeout);
                
                instance.ZPConverter.ConvertToString(response, instance.Transfer, timeout, out bool conversionError);
                instance.SetErrorDetected(conversionError);
            }
            else instance.SetErrorDetected(true);
        }
    }
}
