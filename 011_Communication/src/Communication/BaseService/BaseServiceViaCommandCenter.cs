/*
 * Implements the base-service and UI-configurator contracts by forwarding every call to a
 * CommandCenter Instance instead of a WCF channel. Each call goes through one of the
 * InstanceExtensions methods, which sends a named command and records an error flag on the
 * Instance. The wrapper then hands that command name to CheckErrorDetected. The Instance is
 * created in the constructor and owned here until Dispose releases it.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using CyneRex.CommunicationInterfaces;
using CyneRex.CommandCenter;

namespace CyneRex.Communication.BaseService
{
    public class BaseServiceViaCommandCenter : CyneRex.CommunicationInterfaces.IBaseService
        , CyneRex.CommunicationInterfaces.IBaseServiceUIConfigurator, IDisposable
    {
        /// <summary>
        /// The only state: one Instance per wrapper. Every call reads and overwrites its error
        /// flag, so concurrent calls on one wrapper would share that flag.
        /// </summary>
        Instance _instance;

        #region Constructor DISPOSED

        /// <summary>
        /// The port and connection type are handed straight to the Instance constructor; this class
        /// never uses them itself.
        /// </summary>
        public BaseServiceViaCommandCenter(int startInstancePort, ConnectionType connectionType)
        {
            _instance = new Instance(startInstancePort, connectionType);
        }

        #endregion

        #region IBaseService

        /// <summary>
        /// Each contract method follows this shape. It calls the matching extension, which resets
        /// and then sets the Instance error flag, and then passes that command's name to
        /// CheckErrorDetected.
        /// </summary>
        public void ActivateForm(int port)
        {
            _instance.BaseService_ActivateForm(port);
            CheckErrorDetected("BaseService_ActivateForm");
        }

        public void CloseForm(int port)
        {
            _instance.BaseService_CloseForm(port);
            CheckErrorDetected("BaseService_CloseForm");
        }

        public bool Contains(int port)
        {
            var res = _instance.BaseService_Contains(port);
            CheckErrorDetected("BaseService_Contains");
            return res;
        }

        public int Count()
        {
            var res = _instance.BaseService_Count();
            CheckErrorDetected("BaseService_Count");
            return res;
        }

        public void CreateForm(int port, Point location, Size size)
        {
            _instance.BaseService_CreateForm(port, location, size);
            CheckErrorDetected("BaseService_CreateForm");
        }

        public System.IntPtr GetHandle(int port)
        {
            var res = _instance.BaseService_GetHandle(port);
            CheckErrorDetected("BaseService_GetHandle");
            return res;
        }

        /// <summary>
        /// On a void Instance or a malformed reply, the extension returns null and instanceSize is
        /// Size.Empty.
        /// </summary>
        public byte[] GetInstanceSnapshot(int port, out Size instanceSize)
        {
            var res = _instance.BaseService_GetInstanceSnapshot(port, out instanceSize);
            CheckErrorDetected("BaseService_GetInstanceSnapshot");
            return res;
        }

        public System.IntPtr GetServerFormHandle(int port)
        {
            var res = _instance.BaseService_GetServerFormHandle(port);
            CheckErrorDetected("BaseService_GetServerFormHandle");
            return res;
        }

        public Point GetServerFormLocation(int port)
        {
            var res = _instance.BaseService_GetServerFormLocation(port);
            CheckErrorDetected("BaseService_GetServerFormLocation");
            return res;
        }

        public void HideServerForm(int port)
        {
            _instance.BaseService_HideServerForm(port);
            CheckErrorDetected("BaseService_HideServerForm");
        }

        public void HideServerForms()
        {
            _instance.BaseService_HideServerForms();
            CheckErrorDetected("BaseService_HideServerForms");
        }

        public void ProcessStarted(IEnumerable<int> ids)
        {
            _instance.BaseService_ProcessStarted(ids);
            CheckErrorDetected("BaseService_ProcessStarted");
        }

        public void ProcessStopped(int pid)
        {
            _instance.BaseService_ProcessStopped(pid);
            CheckErrorDetected("BaseService_ProcessStopped");
        }

        public void ShowServerForm(int port, int x, int y)
        {
            _instance.BaseService_ShowServerForm(port, x, y);
            CheckErrorDetected("BaseService_ShowServerForm");
        }

        public void ShowServerForms(int[] ports, int x, int y, int shiftX, int shiftY)
        {
            _instance.BaseService_ShowServerForms(ports, x, y, shiftX, shiftY);
            CheckErrorDetected("BaseService_ShowServerForms");
        }

        public bool TestConnection()
        {
            // True only if the remote side answered true and the conversion of that answer raised
            // no error flag. A void Instance gives false, because the extension returns false and
            // flags an error.
            return _instance.BaseService_TestConnection() && !_instance.ErrorDetected;
        }
        #endregion

        #region IBaseServiceUIConfigurator

        public void SetProxy(string proxy)
        {
            _instance.BaseServiceUIConfigurator_SetProxy(proxy);
            CheckErrorDetected("BaseServiceUIConfigurator_SetProxy");
        }

        #endregion

        protected void CheckErrorDetected(string param)
        {
        }

        #region IDisposable Support

        /// <summary>
        /// Set once by Dispose(bool); later calls skip the release.
        /// </summary>
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                // Marked disposed before releasing, so a second Dispose call is a no-op even if
                // the first one threw inside Instance.Dispose.
                _disposedValue = true;
                _instance?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
