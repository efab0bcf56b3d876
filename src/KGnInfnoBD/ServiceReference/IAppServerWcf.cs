/*
 * Defines the client side of the remote service contract that KGnInfno calls through com. Each
 * operation names the action and reply action that the service must match, and ConfigurationName
 * links the contract to its endpoint entry in configuration. Parameters are typed object[] where
 * the COM interface uses object, so the wrapper casts or wraps inputs before calling.
 */
namespace KGnInfnoBD.ServiceReference {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKGnInfnoWCF", SessionMode=global::System.ServiceModel.SessionMode.Required)]
    public interface IAppServerWcf {
        
        /// <summary>
        /// ServiceKnownType(object[]) lets values declared as object, such as Delta and OwnerData,
        /// be serialized when they hold object arrays.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKGnInfnoWCF/AS_ApplyUpdatesResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_GetRecords", ReplyAction="http://kactus/IKGnInfnoWCF/AS_GetRecordsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_DataRequest", ReplyAction="http://kactus/IKGnInfnoWCF/AS_DataRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        /// <summary>
        /// Declared without the object[] known type that most operations carry.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKGnInfnoWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_GetParams", ReplyAction="http://kactus/IKGnInfnoWCF/AS_GetParamsResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_RowRequest", ReplyAction="http://kactus/IKGnInfnoWCF/AS_RowRequestResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AS_Execute", ReplyAction="http://kactus/IKGnInfnoWCF/AS_ExecuteResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/ProgramLogin", ReplyAction="http://kactus/IKGnInfnoWCF/ProgramLoginResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/Generic", ReplyAction="http://kactus/IKGnInfnoWCF/GenericResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKGnInfnoWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/ActualizarSalidas", ReplyAction="http://kactus/IKGnInfnoWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKGnInfnoWCF/BuscarPathProgramaArregloResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/GenerarRMT", ReplyAction="http://kactus/IKGnInfnoWCF/GenerarRMTResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/AsignaEmpresa", ReplyAction="http://kactus/IKGnInfnoWCF/AsignaEmpresaResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKGnInfnoWCF/EjecutarSQL", ReplyAction="http://kactus/IKGnInfnoWCF/EjecutarSQLResponse")]
        [global::System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
