// Stand-in of the Kactus application server, the service behind IKEd3itemWCF: the real one is another
// program with its own database. Each answer is worked out from what the call received.
// Run with Mono: KEd3itemServer.exe PORT
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;
using KEd3itemBD.ServiceReference;

namespace KEd3itemServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public class KEd3itemWCF : IKEd3itemWCF
    {
        // Each provider's data, kept by AS_ApplyUpdates for the whole server.
        static readonly Dictionary<string, object> Providers = new Dictionary<string, object>();
        string user;

        static bool Empty(object[] data)
        {
            return data == null || data.Length == 0 || Convert.ToString(data[0]) == "";
        }

        void Session()
        {
            if (user == null) throw new FaultException("Sesion no iniciada");
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Session();
            lock (Providers) Providers[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Session();
            RecsOut = Params.Length;
            object data;
            lock (Providers) Providers.TryGetValue(ProviderName, out data);
            return data;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Session();
            return Data;
        }

        public object AS_GetProviderNames()
        {
            Session();
            lock (Providers) return string.Join(",", Providers.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Session();
            return new object[] { ProviderName };
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Session();
            return Row;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Session();
            Params = CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = null;
            pStError = "Usuario requerido";
            if (Empty(pDataIN)) return 1;
            user = Convert.ToString(pDataIN[0]);
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Session();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Session();
            if (string.IsNullOrEmpty(pStCodProg)) throw new FaultException("Programa requerido");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Session();
            pDataOUT = pArrPrograma;
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Session();
            return pDataIN.Length;
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Session();
            if (Empty(pDataIN)) throw new FaultException("Empresa requerida");
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Session();
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }

    // Mono reads no [ServiceKnownType] on a synchronous operation: object[] is added here instead.
    class ObjectArrayKnown : DataContractSerializerOperationBehavior
    {
        public ObjectArrayKnown(OperationDescription operation) : base(operation) { }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, new List<Type>(knownTypes) { typeof(object[]) });
        }
    }

    // Mono's own fault reply carries no RelatesTo header, so that a .NET caller would wait for it until its time-out.
    class FaultReply : IServiceBehavior, IErrorHandler
    {
        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }

        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            foreach (ChannelDispatcher dispatcher in host.ChannelDispatchers) dispatcher.ErrorHandlers.Add(this);
        }

        public void Validate(ServiceDescription description, ServiceHostBase host) { }

        public bool HandleError(Exception error)
        {
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            fault = Message.CreateMessage(version, MessageFault.CreateFault(new FaultCode("Receiver"), error.Message), "http://www.w3.org/2005/08/addressing/soap/fault");
            fault.Headers.RelatesTo = OperationContext.Current.IncomingMessageHeaders.MessageId;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            ServiceHost host = new ServiceHost(typeof(KEd3itemWCF));
            ServiceEndpoint endpoint = host.AddServiceEndpoint(typeof(IKEd3itemWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + args[0] + "/KEd3itemWCF");
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                operation.Behaviors.Add(new ObjectArrayKnown(operation));
            }
            host.Description.Behaviors.Add(new FaultReply());
            host.Open();
            Console.WriteLine("KEd3itemServer listening on " + endpoint.Address.Uri);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
