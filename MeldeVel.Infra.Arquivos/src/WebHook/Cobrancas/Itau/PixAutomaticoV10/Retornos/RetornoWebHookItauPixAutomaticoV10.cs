/*
 * Gives the shape of a PIX Automático webhook message body: a list of recurrences, each with an
 * id, a status, a history of dated status updates and activation data whose txid is left untyped.
 * The processor reads only idRec and status.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.WebHook.Cobrancas.Itau.PixAutomaticoV10.Retornos
{
    public class RetornoWebHookItauPixAutomaticoV10
    {       
        public List<Rec> recs { get; set; }
    }

    public class Ativacao
    {
        public string tipoJornada { get; set; }
        public DadosJornada dadosJornada { get; set; }
    }

    public class Atualizacao
    {
        public string status { get; set; }
        public DateTime data { get; set; }
    }

    public class DadosJornada
    {
        public object txid { get; set; }
    }

    public class Rec
    {
        public string idRec { get; set; }
        public string status { get; set; }
        public List<Atualizacao> atualizacao { get; set; }
        public Ativacao ativacao { get; set; }
    }
}
