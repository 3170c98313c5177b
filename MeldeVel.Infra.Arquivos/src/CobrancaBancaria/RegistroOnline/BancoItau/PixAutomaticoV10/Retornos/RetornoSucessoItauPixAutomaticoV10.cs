/*
 * Holds a deserialized Pix automático response whose payload sits under a root data key. Data
 * carries the charge identifiers, amount, key, emv and pixCopiaeCola text and the QR code subtype.
 * It also holds a Recorrencia linking the recurrence ID, the contract and its debtor (Vinculo),
 * calendar, location and receiver. Property names match the JSON keys. Timestamps such as criacao
 * and Atualizacao.data bind to DateTime, while dataInicial and the amount stay strings.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoItau.PixAutomaticoV10.Retornos
{
    public class RetornoSucessoItauPixAutomaticoV10
    {
        public Data data { get; set; }

        public string JsonDeRetorno { get; set; }
    }

    public class Atualizacao
    {
        public string status { get; set; }

        public DateTime data { get; set; }
    }

    public class Calendario
    {
        public DateTime criacao { get; set; }

        public string dataInicial { get; set; }

        public string periodicidade { get; set; }
    }

    public class Data
    {
        public QrcodePix qrcodePix { get; set; }
        public Calendario calendario { get; set; }
        public Devedor devedor { get; set; }
        public string txid { get; set; }
        public string status { get; set; }
        public string revisao { get; set; }
        public Loc loc { get; set; }
        public Valor valor { get; set; }
        public string chave { get; set; }
        public string emv { get; set; }
        public string pixCopiaeCola { get; set; }
        public Recorrencia recorrencia { get; set; }
        public List<InformacoesAdicionais> infoAdicionais { get; set; }
    }

    public class InformacoesAdicionais
    {
        public string nome { get; set; }

        public string valor { get; set; }
    }

    /// <summary>
    /// Has both cnpj and cpfCnpj, so whichever key the JSON uses is kept. Vinculo reuses this type
    /// for the contract's debtor.
    /// </summary>
    public class Devedor
    {
        public string nome { get; set; }

        public string cnpj { get; set; }

        public string cpfCnpj { get; set; }
    }

    public class Loc
    {
        public string id { get; set; }
        public string location { get; set; }
        public string idRec { get; set; }
        public DateTime criacao { get; set; }
    }

    /// <summary>
    /// Same shape as Loc; Recorrencia refers to this type through locRec.
    /// </summary>
    public class LocRec
    {
        public string id { get; set; }

        public string location { get; set; }

        public string idRec { get; set; }

        public DateTime criacao { get; set; }
    }

    public class QrcodePix
    {
        public string subtipo { get; set; }
    }

    public class Recebedor
    {
        public string idPessoaRecebedor { get; set; }
    }

    public class Recorrencia
    {
        public string idRec { get; set; }
        public Vinculo vinculo { get; set; }
        public Calendario calendario { get; set; }
        public string politicaRetentativa { get; set; }
        public LocRec locRec { get; set; }
        public Recebedor recebedor { get; set; }
        public List<Atualizacao> atualizacao { get; set; }
    }

    public class Valor
    {
        /// <summary>
        /// Kept as a string, so the amount stays as the API's text and is not parsed.
        /// </summary>
        public string original { get; set; }
    }

    public class Vinculo
    {
        public string contrato { get; set; }

        public string objeto { get; set; }

        public Devedor devedor { get; set; }
    }
}
