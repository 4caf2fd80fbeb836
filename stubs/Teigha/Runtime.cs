// Stand-in for the Teigha CAD engine's runtime (Teigha.Runtime): engine start-up, activation and
// module loading, which do nothing here but hand back what the callers use. Only the members that
// the project's files use.
using System;

namespace Teigha.Runtime
{
    public class RXObject : IDisposable
    {
        public virtual void Dispose() { }
    }

    /// <summary>The engine's services; the activation keeps what it is handed and checks nothing.</summary>
    public class Services : IDisposable
    {
        public static void odActivate(string userInfo, string signature) { }
        public void Dispose() { }
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    /// <summary>Loads the engine's modules: a graphics module is a device maker, any other module is loaded as nothing.</summary>
    public class DynamicLinker
    {
        public RXObject LoadApp(string name, bool silent, bool demandLoad) { return new RXObject(); }
        public RXObject LoadModule(string name, bool silent, bool demandLoad) { return new Teigha.GraphicsSystem.GsModule(); }
    }

    /// <summary>A file opened for the engine to read.</summary>
    public class FileStreamBuf : IDisposable
    {
        public FileStreamBuf(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
        public void Dispose() { }
    }
}

namespace Teigha.ApplicationServices
{
    // cCadService names this namespace in a using and uses nothing in it; the marker makes the
    // namespace exist in this assembly.
    internal static class NamespaceMarker { }
}
