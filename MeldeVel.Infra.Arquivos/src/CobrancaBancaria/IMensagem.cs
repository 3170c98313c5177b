/*
 * One boleto message or instruction, classified by TipoMensagemEnum and a destination. It holds a
 * numeric and a string code, a value, a percentage, a date, a day count and an Ordem position.
 */
using System;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria
{
    public interface IMensagem
    {
        int Ordem { get; set; }
        TipoMensagemEnum TipoEnum { get; set; }
        int Codigo { get; set; }
        string CodigoInstrucao { get; set; }
        DateTime Data { get; set; }
        DestinoMensagenEnum DestinoEnum { get; set; }
        int DiasAplicar { get; set; }
        decimal Valor { get; set; }
        string Descricao { get; set; }
        decimal Percentual { get; set; }
        bool GerarMensagem { get; set; }
    }
}
