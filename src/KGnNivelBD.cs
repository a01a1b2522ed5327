/*
 * Exposes a COM object that passes each call on to a WCF service that requires a session, and
 * turns .NET exceptions into COMException for the COM caller. Set_Appserver must run first to
 * build the channel. ProgramLogin then logs into the service session and keeps its input. In some
 * methods a CommunicationException, and in a few also a TimeoutException, makes InicializaServer
 * rebuild the channel from the saved host and port and replay the saved login. The call is then
 * retried once. Other methods report such failures with the inactivity text, and Dispose closes
 * the channel or aborts it when faulted.
 */
using System;

namespace KGnNivelBD
{
    using System.Runtime.InteropServices;


    using KactusDiscovery;

    using System.ServiceModel;
    using KGnNivelBD.ServiceReference;

   
    /// <summary>
    /// COM registers the class under this ProgId and class Guid. AutoDual also builds a dual
    /// interface from its public members, so every public method here is reachable from COM.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("5F330566-0FB1-4526-94CB-0180CB1B619D")]
    [ProgId("KGnNivelBD.KGnNivel")]
    public class KGnNivel : IKGnNivel, Midas.IAppServer, IDisposable
    {

        /// <summary>
        /// Every forwarded call goes through this channel. It is null until Set_Appserver runs, so
        /// a call made earlier fails inside its try and comes back as a COMException.
        /// </summary>
        IKGnNivelWCF com;
        /// <summary>
        /// Most methods that do not retry send this text to the COM client, after the exception
        /// type name, when the connection fails or the call times out.
        /// </summary>
        string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        // Variables de control de Sesion
        object g_data_in;
        /// <summary>
        /// g_data_out and g_Txterror only receive the output of the login that InicializaServer
        /// replays. g_data_in, above, holds the input that ProgramLogin saved for that replay.
        /// </summary>
        object g_data_out;
        string g_Txterror;
        /// <summary>
        /// Set_Appserver saves the endpoint here so that InicializaServer can rebuild a channel to
        /// the same host and port.
        /// </summary>
        string g_host;
        string g_port;


        public KGnNivel()
        {
        }

        /// <summary>
        /// Rebuilds the channel to the saved endpoint, then replays the last ProgramLogin input so
        /// the new session is logged in before the caller retries. Only a login result of 1 raises
        /// an error. ProgramLogin returns 0 when its own call hits a connection failure or timeout,
        /// and in that case the caller still goes on to its retry.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_host, g_port);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
            

        }
        

        /// <summary>
        /// Saves the endpoint for later reconnects and replaces the current channel. The contract
        /// requires a session, and a new channel opens a new one, so ProgramLogin has to run again
        /// on it.
        /// </summary>
        public void Set_Appserver(string host, string port)
        {
                g_host = host;
                g_port = port;
                // The channel being replaced is usually the broken one, so it is aborted, not closed.
                if (com != null) ((IClientChannel)com).Abort();
                com = new ServiceWrapper<IKGnNivelWCF>(host, port).Channel;
           
        }

        void OnChannelFaulted(object sender, EventArgs e)
        {
        }


     

       

        #region IAppServer Members

        /// <summary>
        /// A null result from the service is swapped for DBNull.Value before it reaches the COM
        /// caller. Both connection failures and timeouts lead to one reconnect and retry. An
        /// exception thrown by that retry is not handled by this method.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            object obj;
            try
            {
                obj = com.AS_ApplyUpdates( ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);

                if (obj == null) return DBNull.Value;
                else return obj;

            }
            catch (FaultException e)
            {
                // FaultException derives from CommunicationException, so this handler has to stay
                // ahead of the next one. A fault reported by the service is passed on by its
                // message and does not cause a reconnect.
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                // The same call is repeated with the same arguments only after the channel has
                // been rebuilt and logged in again.
                InicializaServer();
                obj = com.AS_ApplyUpdates( ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null) return DBNull.Value;
                else return obj;
            }
            catch (TimeoutException e)
            {
                InicializaServer();
                obj = com.AS_ApplyUpdates( ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (obj == null) return DBNull.Value;
                else return obj;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
            

        }

        /// <summary>
        /// Normalizes the COM arguments first: a null CommandText becomes an empty string, and
        /// Params becomes an object[], because the contract takes one. For example, Params = DBNull
        /// becomes "" and then the array {""}, Params = 7 becomes {7}, and an object[] is passed on
        /// unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            

            object[] dataIN;

            if (CommandText == null) CommandText = "";
            if (Params is System.DBNull) Params = "";

            if (Params is object[] && !(Params is DBNull)) dataIN = (object[])Params;
            else { dataIN = new object[1]; dataIN[0] = Params; }

            object obj;

            try
            {

                obj = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dataIN, ref OwnerData);
                // Whatever the service writes back into dataIN is not copied to Params, so after a
                // successful call the caller always gets Params back as an empty string.
                Params = "";
                return obj;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                obj = com.AS_GetRecords( ProviderName, Count, out RecsOut, Options, CommandText, ref dataIN, ref OwnerData);
                Params = "";
                return obj;
            }
            catch (TimeoutException e)
            {
                InicializaServer();
                obj = com.AS_GetRecords( ProviderName, Count, out RecsOut, Options, CommandText, ref dataIN, ref OwnerData);
                Params = "";
                return obj;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Data must be DBNull, which is sent as the one-element array {""}, or an object[]. The
        /// cast runs before the try, so any other type raises InvalidCastException directly to the
        /// caller. Only connection failures are retried here; a timeout is reported with the
        /// inactivity text.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] dataIN;
            if (!(Data is DBNull)) dataIN = (object[])Data;
            else { dataIN = new object[1]; dataIN[0] = ""; }

            
            try
            {
                
                return com.AS_DataRequest(ProviderName, dataIN);
            }
            catch (FaultException e)
            {
                 throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, dataIN);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// A connection failure gets one reconnect and retry. A timeout is not retried and returns
        /// the inactivity text instead.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException e)
            {
               throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Retries after a connection failure in the same way as AS_GetProviderNames. OwnerData is
        /// passed by reference, so the retry sends whatever the failed attempt left in it.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Row is sent exactly as received, with no conversion to an array, unlike the other
        /// IAppServer calls.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                    InicializaServer();
                    return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        /// <summary>
        /// Unlike the other IAppServer calls, a connection failure here is not retried. It is
        /// reported with the exception's own message rather than the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {

            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);
            }
            catch (CommunicationException e)
            {
                throw new COMException(e.Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }

        #endregion

        #region IKGnNivel Members

        /// <summary>
        /// p_data_in is stored in g_data_in before the call, so even a rejected or failed login
        /// replaces the input that InicializaServer will replay later. p_data_in must be an
        /// object[]; a failed cast ends up in the last handler. A connection failure or timeout
        /// throws nothing: the method returns 0, sets p_data_out to 0 and puts the exception
        /// message in p_txtError.
        /// </summary>
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                g_data_in = p_data_in;
                object[] dataIN = (object[])p_data_in;
                object[] dataOUT;
                int result = com.ProgramLogin(dataIN, out dataOUT, out p_txtError);
                p_data_out = dataOUT;
                return result;
                
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);

            }
            catch (CommunicationException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (TimeoutException e)
            {
                p_data_out = 0;
                p_txtError = e.Message;
                return 0;
            }
            catch (Exception e)
            {
                throw new COMException(e.Message);
            }

        }

        /// <summary>
        /// A DBNull input is sent as {""}, and anything else must be an object[]. That cast runs
        /// outside the try, so a wrong type is not turned into a COMException. This method never
        /// reconnects: connection failures and timeouts are both reported with the inactivity text.
        /// </summary>
        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] dataIN;

            if (pDataIN is DBNull)
            { dataIN = new object[1]; dataIN[0] = ""; }
            else dataIN = (object[])pDataIN;

            try
            {
                object[] dataOUT;
                int result = com.Generic(dataIN, out dataOUT);
                pDataOUT = dataOUT;
                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message); 

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + e.Message);
            }
        }
        #endregion


        /// <summary>
        /// Here and in the next four methods, failures are never retried. The error text separates
        /// the exception type name from the message with two spaces.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();

            }
            catch (FaultException e)
            {
                throw new COMException( e.Message);

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }
        public void ActualizarSalidas(string pStCodProg )
          {
              try
            {
                com.ActualizarSalidas(pStCodProg);
              }
            catch (FaultException e)
            {
                throw new COMException( e.Message);

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

 /// <summary>
 /// pArrPrograma must be an object[]. The cast is inside the try, so a wrong type comes back as a
 /// COMException naming InvalidCastException. The service's output array is handed to the caller as
 /// pDataOUT.
 /// </summary>
 public void BuscarPathProgramaArreglo( object pArrPrograma, string pStParams,string pStTipUsua ,string pStCodUsua ,out object pDataOUT)
       
 
        {
            try
            {
                object[] pArrProgramaS = (object[])pArrPrograma;
                object[] pDataOUTS;
                com.BuscarPathProgramaArreglo( pArrProgramaS,  pStParams, pStTipUsua , pStCodUsua , out pDataOUTS);
                pDataOUT = pDataOUTS;
            
            }
            catch (FaultException e)
            {
                throw new COMException( e.Message);

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

      
        /// <summary>
        /// Sends the input as an object[] and returns the service's integer result unchanged.
        /// </summary>
        public int GenerarRMT(object pDataIN)
          {
              try
            {
                object[] dataIN = (object[])pDataIN;
                return com.GenerarRMT(dataIN);
            }
            catch (FaultException e)
            {
                throw new COMException( e.Message);

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }        
 /// <summary>
 /// Converts the input the same way as GenerarRMT, but has no result to return.
 /// </summary>
 public void AsignaEmpresa(object pDataIN )
        
        {
            try
            {
                object[] dataIN = (object[])pDataIN;
              
                com.AsignaEmpresa(dataIN);
               
            }
            catch (FaultException e)
            {
                throw new COMException( e.Message );

            }
            catch (CommunicationException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException e)
            {
                throw new COMException(e.GetType().FullName + "  " + Message);
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

 /// <summary>
 /// Returns the service's result, output array and error text. A connection failure or timeout
 /// leads to one reconnect and retry, and an exception thrown by that retry is not converted here.
 /// </summary>
 public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
          {
              object[] dataINS;
              int result;
              try
            {
                dataINS = (object[]) pDataIN;

                object[] dataOUTS;
                result = com.EjecutarSQL(dataINS,out dataOUTS, out pStError);

                pDataOUT = dataOUTS;

                return result;
            }
            catch (FaultException e)
            {
                throw new COMException(e.Message);

            }
            catch (CommunicationException e)
            {
                InicializaServer();
                object[] dataIN = (object[])pDataIN;
                object[] dataOUT;

                result = com.EjecutarSQL(dataIN,out dataOUT, out pStError);
                pDataOUT = dataOUT;
                return result;
            }
            catch (TimeoutException e)
            {
                InicializaServer();
                object[] dataIN = (object[])pDataIN;
                object[] dataOUT;
                result = com.EjecutarSQL(dataIN,out dataOUT, out pStError);
                pDataOUT = dataOUT;
                return result;
            }
            catch (Exception e)
            {
                throw new COMException(e.GetType().FullName + "  " + e.Message);
            }
        }

        /// <summary>
        /// Calling Close on a faulted channel throws, so a faulted channel is aborted and any other
        /// channel is closed normally. Calling Dispose before Set_Appserver does nothing.
        /// </summary>
        public void Dispose()
        {

            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                    ((IClientChannel)com).Abort();
                else
                    ((IClientChannel)com).Close();
            }
        }

 

    }

    /// <summary>
    /// COM interface for the members outside IAppServer. Set_Appserver is part of it so that a COM
    /// client can choose the endpoint before making any other call.
    /// </summary>
    [Guid("BAFCCDA5-62B0-454A-B97B-71A9EE8CCDD6")]
    [ComVisible(true)]
    public interface IKGnNivel
    {
        void Set_Appserver(string host, string port);
       
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo ( object pArrPrograma, string pStParams,string pStTipUsua,string pStCodUsua,out object pDataOUT);
        int GenerarRMT (object pDataIN);
        void AsignaEmpresa(object pDataIN );
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
