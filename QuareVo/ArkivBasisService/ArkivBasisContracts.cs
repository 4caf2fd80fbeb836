// Fault and entity contracts of the archive service that the shipped reference names but lacks, written
// as the generated service reference writes them: plain [DataContract] classes with the members that
// the reference's other classes and its callers use.
namespace QuareVo.ArkivBasisService {
    using System.Runtime.Serialization;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ArkivdelIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class ArkivdelIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="AvdelingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class AvdelingIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="AvskjermingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class AvskjermingIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="DokumentVersjonIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class DokumentVersjonIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="GraderingIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class GraderingIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="HoveddokumentIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class HoveddokumentIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="InnsjekkingFeiletFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class InnsjekkingFeiletFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalEnhetIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalEnhetIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostAliasIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostAliasIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostBehandlingstypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostBehandlingstypeIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostPrioritetIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostPrioritetIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostStatusIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostStatusIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="JournalpostTypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class JournalpostTypeIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MaljournalpostIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class MaljournalpostIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MalsakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class MalsakIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MappingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class MappingFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="OppgaveIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class OppgaveIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="OrdningsprinsippIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class OrdningsprinsippIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ParagrafIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class ParagrafIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="RegisterVerdiIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class RegisterVerdiIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SakIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class SakIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SakstypeIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class SakstypeIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TekstmalIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class TekstmalIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TilgangFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class TilgangFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TilknyttetElektroniskFilIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class TilknyttetElektroniskFilIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="TilkoblingFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class TilkoblingFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="WebsakBrukerIkkeFunnetFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class WebsakBrukerIkkeFunnetFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ZalvarioFault", Namespace="http://zalvario.no/websak/appservices/contracts/faults/2011/05")]
    [System.SerializableAttribute()]
    public partial class ZalvarioFault : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SaksInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class SaksInformasjon : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MerknadsInformasjon", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class MerknadsInformasjon : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="Tekstmal", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class Tekstmal : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="Malsak", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class Malsak : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="MalJournalpost", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class MalJournalpost : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="Kurv", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class Kurv : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="KlasseringsPar", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class KlasseringsPar : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="EnkelSak", Namespace="http://zalvario.no/websak/appservices/contracts/entities/arkiv/2011/08")]
    [System.SerializableAttribute()]
    public partial class EnkelSak : object, IExtensibleDataObject {
        [System.NonSerializedAttribute()]
        private ExtensionDataObject extensionDataField;
        public ExtensionDataObject ExtensionData {
            get { return this.extensionDataField; }
            set { this.extensionDataField = value; }
        }
    }

}
