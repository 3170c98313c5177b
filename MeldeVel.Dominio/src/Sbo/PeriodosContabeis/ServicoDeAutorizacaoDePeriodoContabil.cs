/*
 * Builds and applies the rule that stops postings into accounting periods marked as closing unless
 * the connected user is authorized. ObterRestricaoDeLancamento loads the closing periods once and
 * gives the restriction a callback that checks the current user. The two-argument
 * ValidarLancamentoNasDatas lets a caller reuse one restriction across several checks, so periods
 * are not reloaded and the permission is looked up at most once. A blocked posting surfaces as a
 * FluentValidation ValidationException carrying the fixed message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Usuarios;

namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public class ServicoDeAutorizacaoDePeriodoContabil : IServicoDeAutorizacaoDePeriodoContabil
    {
        /// <summary>
        /// This is a one-based position, so the check reads index 802 of the authorization string;
        /// a string shorter than 803 characters counts as not authorized.
        /// </summary>
        public const int PosicaoDaAutorizacaoDeLancamentoEmPeriodoDeEncerramento = 803;
        public const char CodigoDeAutorizacaoCompleta = '\u0001';

        public const string MensagemDeUsuarioSemAutorizacao =
            "Usuário não está autorizado a entrar os dados nos períodos de lçto.c/status 'Período de encerramento'.";

        private const char SeparadorDoDominioDoUsuario = '\\';

        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsPeriodosContabeis _todosOsPeriodosContabeis;
        private readonly ITodosOsUsuariosSbo _todosOsUsuariosSbo;
        private readonly ITodasAsAutorizacoesGerais _todasAsAutorizacoesGerais;

        public ServicoDeAutorizacaoDePeriodoContabil(
            IUsuarioConectado usuarioConectado,
            ITodosOsPeriodosContabeis todosOsPeriodosContabeis,
            ITodosOsUsuariosSbo todosOsUsuariosSbo,
            ITodasAsAutorizacoesGerais todasAsAutorizacoesGerais)
        {
            _usuarioConectado = usuarioConectado;
            _todosOsPeriodosContabeis = todosOsPeriodosContabeis;
            _todosOsUsuariosSbo = todosOsUsuariosSbo;
            _todasAsAutorizacoesGerais = todasAsAutorizacoesGerais;
        }

        public RestricaoDeLancamentoEmPeriodoDeEncerramento ObterRestricaoDeLancamento()
        {
            return new RestricaoDeLancamentoEmPeriodoDeEncerramento(
                _todosOsPeriodosContabeis.ObterEmEncerramento(),
                VerificarAutorizacaoDoUsuarioConectado);
        }

        public void ValidarLancamentoNasDatas(IEnumerable<DateTime> datasDeLancamento)
        {
            ValidarLancamentoNasDatas(ObterRestricaoDeLancamento(), datasDeLancamento);
        }
        
        public void ValidarLancamentoNasDatas(
            RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento,
            IEnumerable<DateTime> datasDeLancamento)
        {
            if (!restricaoDeLancamento.BloqueiaLancamentoNasDatas(datasDeLancamento)) return;
            
            throw new ValidationException(MensagemDeUsuarioSemAutorizacao);
        }

        private bool VerificarAutorizacaoDoUsuarioConectado()
        {
            var codigoDoUsuario = _usuarioConectado.UserName.Split(SeparadorDoDominioDoUsuario).Last();
            var usuarioSbo = _todosOsUsuariosSbo.ObterPorCodigo(codigoDoUsuario);
            // An unknown user is treated as unauthorized, while a Master user is authorized
            // without reading any authorization strings.
            if (usuarioSbo == null) return false;
            if (usuarioSbo.Master) return true;

            var autorizacoes = _todasAsAutorizacoesGerais.ObterDoUsuarioEDosSeusGrupos(usuarioSbo.Codigo);
            
            // A single matching string among the entries for the user and the user's groups is
            // enough to authorize.
            return autorizacoes.Any(PossuiAutorizacaoCompletaDeLancamentoEmPeriodoDeEncerramento);
        }

        private static bool PossuiAutorizacaoCompletaDeLancamentoEmPeriodoDeEncerramento(string autorizacoes)
        {
            if (autorizacoes == null || autorizacoes.Length < PosicaoDaAutorizacaoDeLancamentoEmPeriodoDeEncerramento)
                return false;

            return autorizacoes[PosicaoDaAutorizacaoDeLancamentoEmPeriodoDeEncerramento - 1] ==
                CodigoDeAutorizacaoCompleta;
        }
    }
}
