using System;
using System.Runtime.InteropServices;

namespace MeldeVel.Infra.Arquivos.Comum
{
    /// <summary>
    /// Scope in which FastReport exports run unaware of the screen's DPI, so that a PDF keeps the
    /// template's sizes on a scaled Windows display. The thread's previous DPI setting comes back
    /// when the scope is disposed; on other systems the scope changes nothing.
    /// </summary>
    public sealed class FastReportDpi : IDisposable
    {
        private static readonly IntPtr ContextoSemDpi = new IntPtr(-1);
        private readonly IntPtr _contextoAnterior;

        private FastReportDpi()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                _contextoAnterior = TenteDefinirContexto(ContextoSemDpi);
        }

        public static FastReportDpi EnterScope() => new FastReportDpi();

        public void Dispose()
        {
            if (_contextoAnterior != IntPtr.Zero)
                TenteDefinirContexto(_contextoAnterior);
        }

        /// <summary>
        /// Windows versions without per-thread DPI contexts have no such function; the scope then
        /// leaves the thread as it is.
        /// </summary>
        private static IntPtr TenteDefinirContexto(IntPtr contexto)
        {
            try
            {
                return SetThreadDpiAwarenessContext(contexto);
            }
            catch (EntryPointNotFoundException)
            {
                return IntPtr.Zero;
            }
            catch (DllNotFoundException)
            {
                return IntPtr.Zero;
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetThreadDpiAwarenessContext(IntPtr dpiContext);
    }
}
