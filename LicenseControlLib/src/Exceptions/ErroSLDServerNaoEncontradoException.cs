/*
 * Exception with a fixed message naming both places SLDLicenseServers reads the link from:
 * SLIC.LSRV in the common database and LicenseServers.ACCESSURL in SLD data. It can optionally
 * wrap an inner exception.
 */
using System;

namespace LicenseControlLib.Exceptions
{
    public class ErroSLDServerNaoEncontradoException : Exception
    {

        public ErroSLDServerNaoEncontradoException() : base("SLD Link não encontrado na base SBOCOMMON tabela SLIC e campo LSRV nem na base SLDData tabela LicenseServers e campo ACCESSURL")
        {

        }

        public ErroSLDServerNaoEncontradoException(Exception inner) : base("SLD Link não encontrado na base SBOCOMMON tabela SLIC e campo LSRV nem na base SLDData tabela LicenseServers e campo ACCESSURL", inner)
        {

        }
    }
}
