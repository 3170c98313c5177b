/*
 * Carries a server's version as a single string.
 */
using System;
using B1SLayer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Sbo
{
    public class ServerInfo
    {
        public string Version { get; set; }
    }
}
