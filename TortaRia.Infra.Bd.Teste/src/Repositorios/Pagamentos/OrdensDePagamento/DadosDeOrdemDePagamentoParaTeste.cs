namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.OrdensDePagamento
{
    using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Métodos auxiliares para criação de dados de teste relacionados a Ordens de Pagamento.
    /// </summary>
    public static class DadosDeOrdemDePagamentoParaTeste
    {
        // Constantes para evitar "Magic Numbers"
        private const string ContratoDescricaoPadrao = "Contrato de teste";
        /// <summary>
        /// Description text paired with StatusDaOrdemDePagamentoEnum.Aberto, the default status in
        /// ObterOrdem. Tests that override the status may also need to pass a matching description,
        /// because the two are set independently.
        /// </summary>
        private const string StatusDescricaoPadrao = "Aberto";
        /// <summary>
        /// Description text paired with TipoDaOrdemDePagamentoEnum.InclusaoDePagamento. ObterOrdem
        /// writes its own literal with the same text as its default, so editing this value alone
        /// does not change the order it builds.
        /// </summary>
        private const string TipoDePagamentoDescricaoPadrao = "Inclusão Pagamento";
        /// <summary>
        /// ObterOrdem repeats 1000.50m as its own default, so a change here does not reach it.
        /// </summary>
        private static readonly decimal ValorTotalPadrao = 1000.50m;
        /// <summary>
        /// This is not tied to ValorTotalPadrao. In the default order the payments total (500.25)
        /// is below the order total (1000.50).
        /// </summary>
        private static readonly decimal ValorTotalPagamentosPadrao = 500.25m;
        private const TipoDaOrdemDePagamentoEnum TipoDePagamentoEnumPadrao = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento;
        /// <summary>
        /// This count is not derived from the totals. ObterOrdem uses the literal 2 as its default,
        /// so the two values must be kept equal by hand.
        /// </summary>
        private const int QuantidadeDeTitulosPadrao = 2;

        /// <summary>
        /// Retorna uma instância válida de OrdemDePagamento para testes.
        /// </summary>
        public static OrdemDePagamento ObterOrdem(
            int codigoDoContratoBancario = 1,
            string nomeDoArquivo = "remessa.txt",
            StatusDaOrdemDePagamentoEnum status = StatusDaOrdemDePagamentoEnum.Aberto,
            string contratoDescricao = ContratoDescricaoPadrao,
            string statusDescricao = StatusDescricaoPadrao,
            decimal valorTotal = 1000.50m,
            string tipoDePagamentoDescricao = "Inclusão Pagamento",
            TipoDaOrdemDePagamentoEnum tipoDePagamentoEnum = TipoDaOrdemDePagamentoEnum.InclusaoDePagamento,
            int quantidadeDeTitulos = 2,
            decimal valorTotalPagamentos = 500.25m) =>
            new()
            {
                CodigoDoContratoBancario = codigoDoContratoBancario,
                NomeDoArquivo = nomeDoArquivo,
                DataDeCriacao = DateTime.Today,
                Status = status,
                UsuarioDescricao = "manager",
                CodigoDoUsuario = 1,
                Aprovado = false,
                Motivo = "Motivo de teste",
                TotalAssinaturas = 0,
                DataArquivo = DateTime.Today,
                ErroProcessoVan = false,
                LogProcessoVan = "Log de teste",
                TipoDePagamentoId = 0,
                PermitirRiscoSacado = false,
                NumeroDaNota = "1",
                SerieStr = "1",
                ContratoDescricao = contratoDescricao,
                StatusDescricao = statusDescricao,
                ValorTotal = valorTotal,
                TipoDePagamentoDescricao = tipoDePagamentoDescricao,
                TipoDePagamentoEnum = tipoDePagamentoEnum,
                QuantidadeDeTitulos = quantidadeDeTitulos,
                ValorTotalPagamentos = valorTotalPagamentos
            };

        /// <summary>
        /// Retorna um dicionário válido de dados para inserir uma OrdemDePagamento em um teste.
        /// </summary>
        public static Dictionary<string, object> ObterOrdemParaTeste(
            int codigoDoContratoBancario = 1,
            string nomeDoArquivo = "remessa.txt",
            StatusDaOrdemDePagamentoEnum status = StatusDaOrdemDePagamentoEnum.Aberto) =>
            new()
            {
                ["CodigoDoContratoBancario"] = codigoDoContratoBancario,
                ["NomeDoArquivo"] = nomeDoArquivo,
                ["DataDeCriacao"] = DateTime.Today,
                ["Status"] = (int)status,
                ["UsuarioDescricao"] = "manager",
                ["CodigoDoUsuario"] = 1,
                ["Aprovado"] = false,
                ["Motivo"] = "Motivo de teste",
                ["TotalAssinaturas"] = 0,
                ["DataArquivo"] = DateTime.Today,
                ["ErroProcessoVan"] = false,
                ["LogProcessoVan"] = "Log de teste",
                ["TipoDePagamentoId"] = 0,
                ["PermitirRiscoSacado"] = false,
                ["NumeroDaNota"] = "1",
                ["SerieStr"] = "1"
            };
    }
}
