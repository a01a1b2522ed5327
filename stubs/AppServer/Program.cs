// Stand-in for the application server behind IKGnNivelWCF, which can't be had here. It has no
// database, no Midas providers and no data-packet format: it answers each operation from its own
// input, and keeps what AS_ApplyUpdates gets in memory for as long as it runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using KGnNivelBD.ServiceReference;

namespace AppServer
{
    // Mono sends a fault's own text only with IncludeExceptionDetailInFaults.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KGnNivelService : IKGnNivelWCF
    {
        // What AS_ApplyUpdates kept, by provider name, for every session of the host.
        static readonly Dictionary<string, object> kept = new Dictionary<string, object>();
        bool loggedIn;

        /// <summary>Hosts the service on localhost at the address that ServiceWrapper builds.</summary>
        public static ServiceHost Open(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KGnNivelService));
            host.AddServiceEndpoint(typeof(IKGnNivelWCF), new NetTcpBinding(),
                "net.tcp://localhost:" + port + "/" + typeof(IKGnNivelWCF).Name);
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            ServiceHost host = Open(int.Parse(args[0]));
            Console.WriteLine("Listening on " + host.Description.Endpoints[0].Address + "; Enter stops it.");
            Console.ReadLine();
            host.Close();
        }

        void CheckLogin()
        {
            if (!loggedIn) throw new FaultException("La sesion no ha ingresado (ProgramLogin)");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string user = Convert.ToString(pDataIN[0]);
            if (user == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario vacio";
                return 1;
            }
            loggedIn = true;
            pDataOUT = new object[] { "Bienvenido " + user, pDataIN.Length };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            CheckLogin();
            lock (kept) kept[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            CheckLogin();
            object data;
            lock (kept) kept.TryGetValue(ProviderName, out data);
            RecsOut = data == null ? 0 : 1;
            return data;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            CheckLogin();
            return ProviderName + ": " + string.Join(", ", Data);
        }

        public object AS_GetProviderNames()
        {
            CheckLogin();
            lock (kept) return string.Join(",", kept.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            CheckLogin();
            return ProviderName + " " + OwnerData;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            CheckLogin();
            OwnerData = RequestType;
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            CheckLogin();
            OwnerData = ProviderName + ": " + CommandText + " " + Params;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            CheckLogin();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            CheckLogin();
            Console.WriteLine("ActualizarSalidas " + pStCodProg);
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            CheckLogin();
            pDataOUT = pArrPrograma.Select(p => (object)(pStTipUsua + "/" + pStCodUsua + "/" + p + " " + pStParams)).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            CheckLogin();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            CheckLogin();
            Console.WriteLine("AsignaEmpresa " + string.Join(", ", pDataIN));
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            CheckLogin();
            pDataOUT = pDataIN;
            pStError = "";
            return pDataIN.Length;
        }
    }
}
