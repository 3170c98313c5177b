/*
 * Builds the PDF report for one credit score. ObterRelatorioPdf first reloads every child
 * collection of the score by its code through the score service. ConverterScoreEmRelatorio then
 * copies the score and those collections into a single RelatorioScore model, appending it to a
 * list the caller owns. That list goes, with the DPI flag from the general parameters, to the PDF
 * repository, whose stream is returned. The consultant document in the header comes from a
 * separate lookup: the score's convênio, then its default branch, then that branch's CNPJ or CPF.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore
{
    /// <summary>
    /// Builds a one-entry list of report models from a score and its child data, and hands it to
    /// the PDF generator.
    /// </summary>
    public class ServicoRelatorioScore : IServicoRelatorioScore
    {
        /// <summary>
        /// Renders the finished report list into the PDF stream, and is called only at the end of
        /// ObterRelatorioPdf.
        /// </summary>
        private readonly ITodosOsRelatoriosScore _todosOsRelatoriosScore;
        /// <summary>
        /// Source of every child collection; each getter is called with the score code, and its
        /// result replaces the matching property on the score.
        /// </summary>
        private readonly IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;
        /// <summary>
        /// Used only by ObterCpfOuCnpjEmpresa, to find the branches linked to the score's convênio.
        /// </summary>
        private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
        /// <summary>
        /// Used only by ObterCpfOuCnpjEmpresa, to load the default branch and read its CNPJ or CPF.
        /// </summary>
        private readonly IServicoDeFilial _servicoDeFilial;
        /// <summary>
        /// Read once at construction, so changes to the general parameters made after this instance
        /// is created are not seen by it.
        /// </summary>
        private readonly ParametroGeral _parametroGeral;


        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// The category labels below prefix the six entries built for each identifier-1 payment
        /// history row in ConverterScoreEmRelatorio.
        /// </summary>
        private const string PropriedadeEmprestimo = "Empréstimos";
        private const string PropriedadeFinanciamentos = "Financiamentos";
        private const string PropriedadeCartoesDeCredito = "Cartões de crédito";
        private const string PropriedadeContasDeConsumo = "Contas de consumo";
        private const string PropriedadeConsorcio = "Consórcio";
        private const string PropriedadeOutros = "Outros";
        private const string PropriedadeOutrasOperacoes = "Outras Operações";




        /// <summary>
        /// Dependencies are stored as given, and only the general-parameters service is called
        /// here, so a failure in Obter surfaces when the service is created.
        /// </summary>
        public ServicoRelatorioScore(ITodosOsRelatoriosScore todosOsRelatoriosScore, IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore,
            IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito, IServicoDeFilial servicoDeFilial, IServicoDeParametrosGerais servicoDeParametrosGerais)
        {
            _todosOsRelatoriosScore = todosOsRelatoriosScore;
            _servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _servicoDeFilial = servicoDeFilial;
            // When no general parameters are stored, defaults are used so later reads such as
            // AjustarDpiNoPdf never hit a null.
            _parametroGeral = servicoDeParametrosGerais.Obter() ?? new ParametroGeral();
        }

        /// <summary>
        /// Mutates the score passed in: each child collection is reloaded by score code and
        /// overwrites whatever the caller had set.
        /// </summary>
        public MemoryStream ObterRelatorioPdf(AdministracaoCreditoScore score)
        {
            // Filled by ConverterScoreEmRelatorio, which appends to it rather than returning a
            // value.
            var relatoriosScores = new List<RelatorioScore>();
            // Each load goes by score.Codigo, so Codigo must already be set. Header values such as
            // ScorePontos, ParceiroNome and ConvenioId are not reloaded and are taken from the
            // score exactly as passed in.
            score.Protestos = _servicoAdministracaoCreditoScore.ObterProtestos(score.Codigo);
            score.Debitos = _servicoAdministracaoCreditoScore.ObterDebitos(score.Codigo);
            score.Cadastro = _servicoAdministracaoCreditoScore.ObterCadastro(score.Codigo);
            score.Atividades = _servicoAdministracaoCreditoScore.ObterAtividade(score.Codigo);
            score.Contatos = _servicoAdministracaoCreditoScore.ObterContatos(score.Codigo);
            score.Empresas = _servicoAdministracaoCreditoScore.ObterEmpresas(score.Codigo);
            score.Enderecos = _servicoAdministracaoCreditoScore.ObterEnderecos(score.Codigo);
            score.Socios = _servicoAdministracaoCreditoScore.ObterSocios(score.Codigo);
            score.UltimasConsultas = _servicoAdministracaoCreditoScore.ObterUltimasConsultas(score.Codigo);
            score.EmpresasAntecessoras = _servicoAdministracaoCreditoScore.ObterEmpresasAntecessora(score.Codigo);
            score.FaturamentoPositivo = _servicoAdministracaoCreditoScore.ObterFaturamentoPositivo(score.Codigo);
            // This one collection later feeds four report sections, split by Identificador.
            score.HistoricoDePagamento = _servicoAdministracaoCreditoScore.ObterHistoricoDePagamentos(score.Codigo);

            // The loads above must run first, because the conversion reads every child collection
            // and calls ForEach on most of them, so a null list throws.
            ConverterScoreEmRelatorio(score, relatoriosScores);
            // The list always holds exactly one report, since the conversion adds a single entry.
            var arquivo = _todosOsRelatoriosScore.ObterRelatorioPdf(relatoriosScores, _parametroGeral.AjustarDpiNoPdf);

            // The stream is returned straight from the repository, and disposing of it is left to
            // the caller.
            return arquivo;
        }

        /// <summary>
        /// Copies score data into the report model; only Cadastro and LimiteCredito are optional,
        /// and every other collection must be non-null.
        /// </summary>
        private void ConverterScoreEmRelatorio(AdministracaoCreditoScore score, List<RelatorioScore> relatoriosScores)
        {
            // The model's child lists are appended to without being created here, so they must
            // already exist when a new RelatorioScore is constructed.
            var relatorioScore = new RelatorioScore();

            var dadosGraficos = new DadosGraficos
            {
                ScoreGraficoX = score.RiscoCreditoDescricao,
                ScoreGraficoY = score.ScorePontos.ToString()
            };

            // The chart gets one point: the risk description on X and the score points as text on
            // Y.
            relatorioScore.DadosGraficos.Add(dadosGraficos);

            // Header values are copied as they stand. Observacoes fills RiscoCreditoObservacao,
            // and CnpjConsultante adds a convênio and branch lookup to every conversion.
            var cabecalho = new RelatorioScoreCabecalho
            {
                ScoreCodigo = score.Codigo,
                CpfCnpj = score.ParceiroDocumento,
                ScorePonto = score.ScorePontos,
                Classe = score.Classe,
                TipoRiscoCredito = score.TipoRiscoCredito,
                RiscoCreditoDescricao = score.RiscoCreditoDescricao,
                RiscoCreditoObservacao = score.Observacoes,
                RendaPresumida = score.RendaPresumida,
                ParceiroNome = score.ParceiroNome,
                DataDaConsulta = score.DataConsulta,
                Protocolo = score.Protocolo,
                PessoaFisica = score.PessoaFisica,
                CnpjConsultante = ObterCpfOuCnpjEmpresa(score.ConvenioId)
            };
            relatorioScore.Cabecalho = cabecalho;

            // The registration block is left unset when there is no registration data, so the
            // report section stays empty.
            if (score.Cadastro != null)
            {
                // Fields are copied one to one from score.Cadastro, with no checks or
                // reformatting.
                var cadastro = new RelatorioScoreCadastro
                {
                    ScoreCodigo = score.Cadastro.ScoreCodigo,
                    ObitoProvavel = score.Cadastro.ObitoProvavel,
                    Sexo = score.Cadastro.Sexo,
                    NaturezaJuridica = score.Cadastro.NaturezaJuridica,
                    NomeMae = score.Cadastro.NomeMae,
                    SituacaoCadastral = score.Cadastro.SituacaoCadastral,
                    DataSituacaoCadastral = score.Cadastro.DataSituacaoCadastral,
                    Idade = score.Cadastro.Idade,
                    DataNascimento = score.Cadastro.DataNascimento
                };
                relatorioScore.Cadastro = cadastro;
            }

            // Each section below keeps the source order of its collection and yields one report
            // row per source row; an empty collection simply leaves that section empty.
            score.Protestos.ForEach(protesto =>
            {
                // Source and report names differ here: Data, Uf, Cidade, Cartorio and Valor become
                // the matching …DoProtesto properties.
                var relatorioProtesto = new RelatorioScoreProtesto
                {
                    ScoreCodigo = protesto.ScoreCodigo,
                    DataDoProtesto = protesto.Data,
                    UfDoProtesto = protesto.Uf,
                    CidadeDoProtesto = protesto.Cidade,
                    CartorioDoProtesto = protesto.Cartorio,
                    ValorDoProtesto = protesto.Valor
                };

                relatorioScore.Protestos.Add(relatorioProtesto);
            });

            score.Debitos.ForEach(debito =>
            {
                // Valor maps to ValorDebito, and Uf and Cidade map to UfCredor and CidadeCredor.
                var relatorioDebito = new RelatorioScoreDebito
                {
                    ScoreCodigo = debito.ScoreCodigo,
                    Contrato = debito.Contrato,
                    TipoDebito = debito.TipoDebito,
                    ValorDebito = debito.Valor,
                    DataInclusao = debito.DataInclusao,
                    DataVencimento = debito.DataVencimento,
                    UfCredor = debito.Uf,
                    CidadeCredor = debito.Cidade,
                    Credor = debito.Credor
                };

                relatorioScore.Debitos.Add(relatorioDebito);
            });

            score.Atividades.ForEach(atividade =>
            {
                var relatorioAtividade = new RelatorioScoreAtividade
                {
                    ScoreCodigo = atividade.ScoreCodigo,
                    Cnae = atividade.Cnae,
                    Principal = atividade.Principal,
                    Descricao = atividade.Descricao,
                    Grupo = atividade.Grupo
                };
                relatorioScore.Atividades.Add(relatorioAtividade);
            });

            score.Contatos.ForEach(contato =>
            {
                // The source's Email fills the report's Emails property.
                var relatorioContato = new RelatorioScoreContato
                {
                    ScoreCodigo = contato.ScoreCodigo,
                    Telefone = contato.Telefone,
                    Emails = contato.Email,
                    TipoContato = contato.TipoContato,
                    NaoPertube = contato.NaoPertube,
                    WhatsApp = contato.WhatsApp
                };
                relatorioScore.Contatos.Add(relatorioContato);
            });

            score.Empresas.ForEach(empresa =>
            {
                // The source's DataEntrada fills DataEmpresa.
                var relatorioEmpresa = new RelatorioScoreEmpresa
                {
                    ScoreCodigo = empresa.ScoreCodigo,
                    Cnpj = empresa.Cnpj,
                    RazaoSocial = empresa.RazaoSocial,
                    Cargo = empresa.Cargo,
                    DataEmpresa = empresa.DataEntrada
                };
                relatorioScore.Empresas.Add(relatorioEmpresa);
            });

            score.Enderecos.ForEach(endereco =>
            {
                var relatorioEndereco = new RelatorioScoreEndereco
                {
                    ScoreCodigo = endereco.ScoreCodigo,
                    Logradouro = endereco.Logradouro,
                    Numero = endereco.Numero,
                    Complemento = endereco.Complemento,
                    Bairro = endereco.Bairro,
                    Cidade = endereco.Cidade,
                    Uf = endereco.Uf,
                    Cep = endereco.Cep
                };
                relatorioScore.Enderecos.Add(relatorioEndereco);
            });

            score.Socios.ForEach(socio =>
            {
                // The source's DataEntrada fills DataEntradaSocio.
                var relatorioSocio = new RelatorioScoreSocio
                {
                    ScoreCodigo = socio.ScoreCodigo,
                    Documento = socio.Documento,
                    NomeOuRazaoSocial = socio.NomeOuRazaoSocial,
                    DataEntradaSocio = socio.DataEntrada
                };
                relatorioScore.Socios.Add(relatorioSocio);
            });

            score.UltimasConsultas.ForEach(ultConsulta =>
            {
                var relatorioUltConsulta = new RelatorioScoreUltimasConsulta
                {
                    ScoreCodigo = ultConsulta.ScoreCodigo,
                    DataOcorrencia = ultConsulta.DataOcorrencia,
                    Consultante = ultConsulta.Consultante
                };
                relatorioScore.UltimasConsultas.Add(relatorioUltConsulta);
            });

            score.EmpresasAntecessoras.ForEach(empresaAntecessora =>
            {
                var relatorioEmpresa = new RelatorioScoreEmpresasAntecessora
                {
                    ScoreCodigo = empresaAntecessora.ScoreCodigo,
                    Data = empresaAntecessora.Data,
                    CodigoNaturezaJuridica = empresaAntecessora.CodigoNaturezaJuridica,
                    NomeDaEmpresa = empresaAntecessora.NomeDaEmpresa,
                };
                relatorioScore.EmpresasAntecessoras.Add(relatorioEmpresa);
            });

            score.FaturamentoPositivo.ForEach(faturamentoPositivo =>
            {
                // Unlike the other sections, no ScoreCodigo is copied; the row carries the
                // source's own Score value instead.
                var relatorioFaturamentoPositivo = new RelatorioScoreFaturamentoPositivo
                {
                    Score = faturamentoPositivo.Score,
                    Modelo = faturamentoPositivo.Modelo,
                    ValorEmMilhares = faturamentoPositivo.ValorEmMilhares,
                    PontuacaoDe = faturamentoPositivo.PontuacaoDe,
                    PontuacaoAte = faturamentoPositivo.PontuacaoAte
                };
                relatorioScore.FaturamentoPositivo.Add(relatorioFaturamentoPositivo);
            });

            // The credit-limit block appears when either a non-zero limit or a message exists, so
            // a zero limit with a message is still shown.
            if ((score.ScoreLimiteDeCredito != decimal.Zero) || (!string.IsNullOrEmpty(score.MensagemLimiteDeCredito)))
            {
                // Both values are copied even when one of them is empty. For example, a zero limit
                // with a message keeps ScoreLimiteCredito at 0, and a limit with a null message
                // keeps the null.
                var relatorioLimiteCredito = new RelatorioScoreLimiteCredito
                {
                    ScoreLimiteCredito = score.ScoreLimiteDeCredito,
                    MensagemLimiteCredito = score.MensagemLimiteDeCredito
                };
                relatorioScore.LimiteCredito = relatorioLimiteCredito;
            }

            // Payment history rows are split by Identificador: 1 active commitments, 2 active
            // contracts, 3 payment punctuality, 4 open maturities; other values are ignored.
            var compromissosAtivos = score.HistoricoDePagamento.Where(x => x.Identificador == 1).ToList();
            // Each identifier-1 row expands into six labelled entries, one per category, with the
            // value shown as a two-decimal percentage, for example "Empréstimos - 12.50%" for
            // 12.5. The digit grouping and decimal separator follow the current culture.
            compromissosAtivos.ForEach(compromisso =>
            {
                // Valor keeps the unrounded number, and only Nome is rounded to two decimals, so
                // 12.346 reads "12.35%" in the label but stays 12.346 in Valor.
                var emprestimo = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeEmprestimo} - {compromisso.Emprestimos:N2}%",
                    Valor = compromisso.Emprestimos
                };

                relatorioScore.CompromissosAtivos.Add(emprestimo);

                // Entries are added in a fixed order per row, so two identifier-1 rows give twelve
                // entries, with the second six repeating the same category names.
                var financiamentos = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeFinanciamentos} - {compromisso.Financiamentos:N2}%",
                    Valor = compromisso.Financiamentos
                };

                relatorioScore.CompromissosAtivos.Add(financiamentos);

                var cartoesDeCredito = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeCartoesDeCredito} - {compromisso.CartoesDeCredito:N2}%",
                    Valor = compromisso.CartoesDeCredito
                };

                relatorioScore.CompromissosAtivos.Add(cartoesDeCredito);

                var contasDeConsumo = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeContasDeConsumo} - {compromisso.ContasDeConsumo:N2}%",
                    Valor = compromisso.ContasDeConsumo
                };

                relatorioScore.CompromissosAtivos.Add(contasDeConsumo);

                var consorcio = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeConsorcio} - {compromisso.Consorcio:N2}%",
                    Valor = compromisso.Consorcio
                };

                relatorioScore.CompromissosAtivos.Add(consorcio);

                // The label uses PropriedadeOutros although the value comes from OutrasOperacoes;
                // PropriedadeOutrasOperacoes is not read here.
                var outras = new RelatorioScoreCompromissosAtivos
                {
                    Nome = $"{PropriedadeOutros} - {compromisso.OutrasOperacoes:N2}%",
                    Valor = compromisso.OutrasOperacoes
                };

                relatorioScore.CompromissosAtivos.Add(outras);

            });

            // Identifier-2 entries take their label from the row's Tipo, not from the category
            // constants.
            var contratosAtivos = score.HistoricoDePagamento.Where(x => x.Identificador == 2).ToList();
            contratosAtivos.ForEach(contrato =>
            {
                // Rows with identifiers 2 to 4 show one entry per row, summing the six categories;
                // for example 10 + 5 + 0 + 2.5 + 0 + 0 gives "Tipo - 17.50%".
                var combinedValue = contrato.Emprestimos + contrato.Financiamentos + contrato.CartoesDeCredito + contrato.ContasDeConsumo + contrato.Consorcio + contrato.OutrasOperacoes;
                // Valor holds the unrounded sum. Rows sharing the same Tipo are not merged, so
                // each row becomes its own entry.
                var contratoAtivo = new RelatorioScoreContratosAtivos
                {
                    Nome = $"{contrato.Tipo} - {combinedValue:N2}%",
                    Valor = combinedValue
                };
                relatorioScore.ContratosAtivos.Add(contratoAtivo);
            });

            // Identifier-3 rows follow the same sum-and-label shape as identifier 2 but are
            // written to PontualidadePagamentos.
            var pontualidadePagamento = score.HistoricoDePagamento.Where(x => x.Identificador == 3).ToList();
            pontualidadePagamento.ForEach(pontualidade =>
            {
                var combinedValue = pontualidade.Emprestimos + pontualidade.Financiamentos + pontualidade.CartoesDeCredito + pontualidade.ContasDeConsumo + pontualidade.Consorcio + pontualidade.OutrasOperacoes;
                var pontualidadePagamentos = new RelatorioScorePontualidadePagamentos
                {
                    Nome = $"{pontualidade.Tipo} - {combinedValue:N2}%",
                    Valor = combinedValue
                };
                relatorioScore.PontualidadePagamentos.Add(pontualidadePagamentos);
            });

            // Identifier-4 rows follow the same shape again and are written to VencimentosAbertos.
            var vencimentosEmAberto = score.HistoricoDePagamento.Where(x => x.Identificador == 4).ToList();
            vencimentosEmAberto.ForEach(vencimento =>
            {
                var combinedValue = vencimento.Emprestimos + vencimento.Financiamentos + vencimento.CartoesDeCredito + vencimento.ContasDeConsumo + vencimento.Consorcio + vencimento.OutrasOperacoes;
                var vencimentosAbertos = new RelatorioScoreVencimentosAbertos
                {
                    Nome = $"{vencimento.Tipo} - {combinedValue:N2}%",
                    Valor = combinedValue
                };
                relatorioScore.VencimentosAbertos.Add(vencimentosAbertos);
            });

            // The model is appended only after every section is filled; the caller reaches it only
            // through this list.
            relatoriosScores.Add(relatorioScore);
        }

        /// <summary>
        /// Returns the default branch's CNPJ, or its CPF when the CNPJ is null or empty.
        /// Returns an empty string when no branch is flagged as default.
        /// </summary>
        private string ObterCpfOuCnpjEmpresa(int convenioId)
        {
            // Both lookups are expected to return an object; only a missing default branch is
            // turned into an empty string.
            var convenio = _servicoDeConvenioAdminCredito.ObterPor(convenioId);
            // If several branches are flagged FilialPadrao, the first one in the collection's
            // order is used.
            var filialDoConvenioPadrao = convenio.FiliaisDoConvenio.Where(x => x.FilialPadrao).FirstOrDefault();
            if (filialDoConvenioPadrao == null)
                return string.Empty;
            // The branch code taken from the convênio link is the key for the second lookup.
            var filialPadrao = filialDoConvenioPadrao.FilialCodigo;
            Filial servicoDeFilial = _servicoDeFilial.ObterPor(filialPadrao);
            // The CPF is returned as it stands, so a branch with neither document yields null or
            // an empty string, depending on what Cpf holds.
            var cnpjOuCpfConsultante = string.IsNullOrEmpty(servicoDeFilial.Cnpj) ? servicoDeFilial.Cpf : servicoDeFilial.Cnpj;
            return cnpjOuCpfConsultante;
        }
    }
}
