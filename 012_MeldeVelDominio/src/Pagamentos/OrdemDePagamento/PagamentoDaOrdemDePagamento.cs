namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public class PagamentoDaOrdemDePagamento
    {
        public string CnpjContribuinte { get; set; }
        public string ContratoDescricao { get; set; }
        public object DataReferencia { get; set; } //??
        public string FavorecidoAgencia { get; set; }
        public int FavorecidoBanco { get; set; }
        public string FavorecidoConta { get; set; }
        public string FavorecidoNome { get; set; }
        public int FilialDestinoCodigo { get; set; }
        public string NomeDoParceiro { get; set; }
        public string NumeroDaNota { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string Observacoes { get; set; }
        public string SacadoBancoNome { get; set; }
        public object SegmentoDoBoleto { get; set; } //??
        public MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco.TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get; set; }
        public string TipoInscricaoTerceiroDescricao { get; set; }
        public object TipoMeioPagamento { get; set; } //??
        public object TotalDoPagamento { get; set; } //?long?
        public int ChaveBoleto { get; set; }
        public int CodigoDaOrdemDePagamento { get; set; }
        public string CodigoDoParceiro { get; set; }
        public int ContratoDestino { get; set; }
        public string FavorecidoEnderecoBairro { get; set; }
        public string FavorecidoEnderecoCep { get; set; }
        public string FavorecidoEnderecoComplemento { get; set; }
        public string FavorecidoEnderecoLogradouro { get; set; }
        public string FavorecidoEnderecoMunicipio { get; set; }
        public string FavorecidoEnderecoNumero { get; set; }
        public string FavorecidoEnderecoTipoLogradouro { get; set; }
        public string FavorecidoEnderecoUf { get; set; }
        public string FavorecidoInscricao { get; set; }
        public object FavorecidoTipoInscricao { get; set; } //??
        public object FormaDePagamentoBanco { get; set; } //??
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBancoEnum { get; set; }
        public object InscricaoTerceiro { get; set; } //??
        public string NrTransferencia { get; set; }
        public int NumeroDoContrato { get; set; }
        public string SacadoBancoCodigo { get; set; }
        public string SacadoBancoPais { get; set; }
        public int TecId { get; set; }
        public object TipoChavePix { get; set; } //??enum
        public object TipoDeTransferenciaEnum { get; set; } //??enum
        public int TipoInscricaoTerceiro { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeMeioPagamento TipoMeioPagamentoEnum { get; set; }
    }
}
