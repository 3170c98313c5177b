/*
 * Contract for checks on posting into accounting periods that are being closed. It obtains the
 * posting restriction and validates a set of posting dates.
 */
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Usuarios;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public interface IServicoDeAutorizacaoDePeriodoContabil
    {
        RestricaoDeLancamentoEmPeriodoDeEncerramento ObterRestricaoDeLancamento();
        void ValidarLancamentoNasDatas(IEnumerable<DateTime> datasDeLancamento);
        /// <summary>
        /// Takes a restriction the caller already obtained, so one ObterRestricaoDeLancamento
        /// result can serve several validations.
        /// </summary>
        void ValidarLancamentoNasDatas( RestricaoDeLancamentoEmPeriodoDeEncerramento restricaoDeLancamento, IEnumerable<DateTime> datasDeLancamento);
    }
}
