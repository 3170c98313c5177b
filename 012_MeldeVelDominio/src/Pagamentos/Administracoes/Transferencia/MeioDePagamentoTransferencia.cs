namespace MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia
{
    public class MeioDePagamentoTransferencia
    {
        public int BeneficiarioDePagamento { get; set; }
        public string ChavePix { get; set; }
        public int CodigoDaContaDoFornecedor { get; set; }
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        public int CodigoDoTipoDeTransferencia { get; set; }
        public MeldeVel.Dominio.Pagamentos.Bancos.ConfiguracaoDeBanco ConfiguracaoDeBanco { get; set; }
        public MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento Contrato { get; set; }
        public DateTime DataDePagamento { get; set; }
        public string FinalidadeDoDocOuTed { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public string IdentificadorTedJudicial { get; set; }
        public int ItemDeFormulario { get; set; }
        public bool NaoValidarCredito { get; set; }
        public string NumeroDaAgencia { get; set; }
        public string NumeroDaConta { get; set; }
        public string Observacoes { get; set; }
        public string Operacao { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string Projeto { get; set; }
        public bool RestrigirProjeto { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoChavePixEnum TipoChavePix { get; set; }
        public MeldeVel.Infra.Arquivos.Bancos.TipoContaBancariaEnum TipoContaFornecedor { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        public MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco.TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get; set; }
        public MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia.TiposDeTransferenciaEnum TipoDeTransferencia { get; set; }
        public int TipoDoBoleto { get; set; }
        public decimal TotalDoPagamento { get; set; }
    }
}
