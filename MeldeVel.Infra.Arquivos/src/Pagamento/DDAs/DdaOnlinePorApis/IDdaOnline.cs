/*
 * Contract for an online DDA process run through bank APIs, holding the refresh token, API
 * parameters, date range, file name and date, payer entity and payer account.
 */
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis
{
    public interface IDdaOnline : IProcessoOnline
    {
        string RefreshToken { get; set; }

        /// <summary>
        /// Has only a getter, so callers fill the list it returns rather than assigning a new one.
        /// </summary>
        List<DdaTransacao> DdaTransacoes { get; }

        List<IParametroApi> ParametrosApi { get; set; }

        string NomeDoArquivo { get; set; }

        DateTime DataDoArquivo { get; set; }

        DateTime DataInicial { get; set; }

        DateTime DataFinal { get; set; }

        string NrUltimoRegistro { get; set; }

        IEntidadeBancaria Sacado { get; set; }

        IIdentificacaoDaContaCorrente ContaSacado { get; set; }

    }
}
