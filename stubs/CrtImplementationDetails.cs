// Stand-in for the C++/CLI runtime's module start-up types that Module1's start-up code names:
// load exceptions, start-up progress and the handlers run when the module unloads.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    internal enum Progress
    {
        NotStarted,
        Started,
        Finished
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    internal struct LanguageSupport { }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; }
    }

    /// <summary>
    /// Runs the registered handlers, newest first, when the domain unloads or the process exits.
    /// </summary>
    internal sealed class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        private readonly List<EventHandler> handlers = new List<EventHandler>();

        private ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Run;
            AppDomain.CurrentDomain.ProcessExit += Run;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        private void Run(object sender, EventArgs e)
        {
            EventHandler[] pending;
            lock (handlers)
            {
                pending = handlers.ToArray();
                handlers.Clear();
            }
            for (int i = pending.Length - 1; i >= 0; i--)
            {
                pending[i](sender, e);
            }
        }
    }
}
