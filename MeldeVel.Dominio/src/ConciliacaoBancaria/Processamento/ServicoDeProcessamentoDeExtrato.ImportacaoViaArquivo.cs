/*
 * Turns a bank statement file into one processing batch of normalized lines. The shared
 * `_extratoArquivo` reader is reset and then filled from the file. The file is checked against
 * earlier imports, against the branch CNPJs and against the configured bank, and each transaction
 * is then matched to a branch and a launch category. The launch category supplies the accounting
 * fields of each line. Helpers here also expand API origins into one entry per bank account,
 * attach the client certificate an online API needs, and build file names from a placeholder
 * template.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MeldeVel.Dominio.Comum;
using System.Web;
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        /// <summary>
        /// Imports one statement file under one configuration and returns a list that holds exactly
        /// one ExtratoProcessamento. On success that batch carries the file's lines. Any failed
        /// check throws, and nothing is returned.
        /// </summary>
        private List<ExtratoProcessamento> ImportacaoExtratoViaArquivo(
            ExtratoConfiguracao extratoConfiguracao,
            string fileName,
            Action<int, int, string> barraProgresso)
        {
            if (string.IsNullOrEmpty(fileName)) throw new Exception("Arquivo não informado");

            var infoArquivo = new FileInfo(fileName);

            // The hash is taken before the file is parsed. It is passed both to the
            // duplicate-import check and to the new batch, so the same content can be recognised
            // later under another name.
            var hashCodeDoArquivo = _servicoDeInfraArquivo.ObterHashCodeDoArquivo(fileName);


            if (string.IsNullOrEmpty(extratoConfiguracao?.Layout?.Trim()))
            {
                throw new Exception("Nehum Layout de extrato configurado para esse banco");
            }

            // `_extratoArquivo` is a field reused across imports. Its transaction list must be
            // cleared and its layout, bank and account-matching flag set before
            // LeiaArquivoDeExtrato runs, or lines from an earlier file would leak into this one.
            _extratoArquivo.ListaExtratoTransacao.Clear();
            _extratoArquivo.LayoutDeExtrato = extratoConfiguracao.Layout;
            _extratoArquivo.BancoDoContrato = extratoConfiguracao.BancoCodigo;
            _extratoArquivo.ConsideraCodigoOperacaoAoIdentificarConta = extratoConfiguracao.ConsideraCodigoOperacaoAoIdentificarConta;






            var mensagemDeLeiturArquivo = "Aguarde...Lendo os dados do arquivo [" + fileName + "].....";
            barraProgresso?.Invoke(0, 1, mensagemDeLeiturArquivo);
            GerarLogSerivoSeNecessario(mensagemDeLeiturArquivo);

            _extratoArquivo.LeiaArquivoDeExtrato(fileName);

            // These two validations run on the parsed data before the bank code and the
            // transaction count are checked. A file for the wrong bank can therefore fail here
            // first.
            ValidaSeExisteRetornoParaArquivo(infoArquivo.Name, _extratoArquivo.DataDoArquivo.Date, extratoConfiguracao, hashCodeDoArquivo);

            ValidaCnpjsDoArquivoComAsFiliaisDoSap(_extratoArquivo.ListaExtratoTransacao, fileName, extratoConfiguracao);


            // Both codes are compared as integers, so "001" and "1" count as the same bank. A code
            // that is not numeric throws a FormatException rather than the message below.
            var bancoArquivo = int.Parse(_extratoArquivo.Banco);
            var bancoConfiguracao = int.Parse(extratoConfiguracao.BancoCodigo);
            if (!bancoArquivo.Equals(bancoConfiguracao))
                throw new Exception(
                    $"O arquivo [{fileName}] não se refere ao banco [{bancoConfiguracao} - {extratoConfiguracao.BancoNome}] selecionado, " +
                    "verifique o banco selecionado");

            if (!_extratoArquivo.ListaExtratoTransacao.Any())
                throw new Exception(
                    "O arquivo de extrato bancário importado não possui registros de movimentação financeira");
            var layout = _servicoDeExtratoBancario.ObterLayoutDoBanco(extratoConfiguracao.BancoCodigo, extratoConfiguracao.Layout);

            var categoriasDeLancamento = _servicoDeExtratoConfiguracao
                .ObterCategoriasPor(new[] { extratoConfiguracao.Id });

            var retorno = new List<ExtratoProcessamento>();
            // The batch records the statement date read from the file, the file's name and
            // creation day, the opening balance and the hash. Its lines are added by the next
            // call.
            var extratoProcessamento = ObterNovoExtratoProcessamento(
                extratoConfiguracao.BancoCodigo,
                _extratoArquivo.DataDoArquivo,
                infoArquivo.Name,
                infoArquivo.CreationTime.Date,
                _extratoArquivo.SaldoInicial,
                extratoConfiguracao.Id,
                hashCodeDoArquivo);

            mensagemDeLeiturArquivo = "Aguarde...Formatando as linhas do arquivo [" + infoArquivo.Name + "].....";
            barraProgresso?.Invoke(0, 1, mensagemDeLeiturArquivo);
            GerarLogSerivoSeNecessario(mensagemDeLeiturArquivo);

            // The null argument is the online API descriptor, which file imports do not have. The
            // layout therefore supplies the description used in category error messages.
            PreencherLinhasDaImportacaoDeMovimentoDeExtratoBancario(
                extratoConfiguracao,
                extratoProcessamento,
                _extratoArquivo.ListaExtratoTransacao,
                categoriasDeLancamento,
                layout, null,
                barraProgresso);

            retorno.Add(extratoProcessamento);

            return retorno;
        }


        /// <summary>
        /// Resolves API import origins into a flat list. An origin whose configuration does not
        /// enable per-account authentication is returned once, with the configuration-level token.
        /// Otherwise one copy is returned per configured account, carrying that account's keys,
        /// token and certificate. A configuration with three accounts yields three entries, and one
        /// with none yields no entry.
        /// </summary>
        private List<OrigemDeImportacaoDeExtratoApi> ValidarOrigemPorConta(List<OrigemDeImportacaoDeExtratoApi> listaDeOrigemDeImportacaoDeCartaoExtratoApis)
        {
            var origemsApi = new List<OrigemDeImportacaoDeExtratoApi>();

            var idsConfiguracoes = listaDeOrigemDeImportacaoDeCartaoExtratoApis.Select(x => x.ExtratoConfiguracao.Id).ToList();
            // All configurations are fetched in a single call. Each origin's configuration is then
            // replaced by the fetched one, keeping the original object when no match comes back.
            var configuracoesDoBanco = _servicoDeExtratoConfiguracao.ObterTodasPorIds(idsConfiguracoes);

            listaDeOrigemDeImportacaoDeCartaoExtratoApis.ForEach(origem =>
            {
                origem.ExtratoConfiguracao = configuracoesDoBanco
                    .FirstOrDefault(c => c.Id == origem.ExtratoConfiguracao.Id)
                    ?? origem.ExtratoConfiguracao;

                if (!(origem.ExtratoConfiguracao?.HabilitarAutenticacaoApiPorContaBacaria ?? false))
                {
                    origem.TokenApi = origem.ExtratoConfiguracao.TokenApi;
                    origem.ValidadeTokenApi = origem.ExtratoConfiguracao.ValidadeTokenApi;
                    origemsApi.Add(origem);
                    return;
                }
                var listaContas = origem.ExtratoConfiguracao.Contas;
                foreach (var conta in listaContas)
                {
                    // Each account gets its own copy of the origin, and its configuration's Contas
                    // list is narrowed to that single account. Later steps then see only the
                    // account this entry authenticates for.
                    var origemConta = origem.Copy2();
                    origemConta.ChaveAutenticacao1Api = conta.ChaveAutenticacao1Api;
                    origemConta.ChaveAutenticacao2Api = conta.ChaveAutenticacao2Api;
                    origemConta.ChaveAutenticacao3Api = conta.ChaveAutenticacao3Api;
                    origemConta.TokenApi = conta.TokenApi;
                    origemConta.ValidadeTokenApi = conta.ValidadeTokenApi.To<DateTime>();
                    origemConta.ExtratoConfiguracao.CertificadoApi = conta.CertificadoApi;
                    origemConta.ExtratoConfiguracao.Contas = new List<ExtratoConfiguracaoContas> { conta };
                    origemsApi.Add(origemConta);
                }
            });

            return origemsApi;
        }

        /// <summary>
        /// Does nothing unless the API is flagged as needing a certificate. Otherwise it looks up
        /// the configured certificate and rejects it when it is absent or when its expiry is
        /// earlier than the local current time. It then passes the certificate to the online reader
        /// in two ways: as Base64 content plus password in ParametrosApi, and as a loaded X509
        /// object.
        /// </summary>
        private void PreencherCertificadoSeNecessario(ExtratoConfiguracao extratoConfiguracao, IExtratoBancarioOnlineApi apiRegistro, IExtratoBancarioOnline extratoBancarioOnline)
        {

            if (!apiRegistro.HabilitaCertificado)
                return;

            var certificadoDaConfiguracao = _servicoCertificado.ObterPor(extratoConfiguracao.CertificadoApi);

            if (certificadoDaConfiguracao == null)
            {
                throw new Exception($"O Certificado de Código [{extratoConfiguracao.CertificadoApi}], Vinculado a Configuração de extrato do banco [{extratoConfiguracao.BancoCodigo} - {extratoConfiguracao.BancoNome}] não foi encontrado!");

            }

            if (certificadoDaConfiguracao.DataDeExpiracao < DateTime.Now)
            {
                throw new Exception(
                    $"O Certificado de Código [{extratoConfiguracao.CertificadoApi}], Vinculado a Configuração de extrato do banco [{extratoConfiguracao.BancoCodigo} - {extratoConfiguracao.BancoNome}] não foi encontrado, está vencido!");
            }

            var parametrosDoCertificado = new List<IParametroApi>
            {
                new ParametroApi { Nome = "CERTIFICADO", Valor = Convert.ToBase64String(certificadoDaConfiguracao.Arquivo.Conteudo) },
                new ParametroApi { Nome = "CERTIFICADOSENHA", Valor = certificadoDaConfiguracao.SenhaCertificado }
            };

            if(parametrosDoCertificado.Any())
                extratoBancarioOnline.ParametrosApi.AddRange(parametrosDoCertificado);

            // A null result from the loader is treated as failure, so the reader is never left
            // without a certificate once the API requires one.
            extratoBancarioOnline.Certificado = _servicoCertificado.CarregarX509Certificado(certificadoDaConfiguracao);
            if (extratoBancarioOnline.Certificado == null)
            {
                throw new Exception(
                    $"Erro: Não foi possivel carregar o Certificado de Código [{extratoConfiguracao.CertificadoApi}], Vinculado a Configuração de extrato do banco [{extratoConfiguracao.BancoCodigo} - {extratoConfiguracao.BancoNome}] não foi encontrado!");
            }
        }

        /// <summary>
        /// Expands the placeholders {BancoCodigo}, {Layout}, {DataOperacao} (formatted yyyyMMdd),
        /// {Agencia} and {Conta}. Matching is exact and case-sensitive. Without an account, the
        /// agency and account placeholders become empty: "EXT_{BancoCodigo}_{Conta}" with bank
        /// "341" gives "EXT_341_".
        /// </summary>
        private string ObterTemPlateNomeArquivo(string templateNomeArquivo, DateTime dataDaOperadao,
            string bancoCodigo, string layout, ExtratoConfiguracaoContas conta = null)
        {
            var nome = templateNomeArquivo.Replace("{BancoCodigo}", bancoCodigo);
            nome = nome.Replace("{Layout}", layout);
            nome = nome.Replace("{DataOperacao}", dataDaOperadao.ToString("yyyyMMdd"));
            nome = nome.Replace("{Agencia}", conta?.Agencia ?? string.Empty);
            nome = nome.Replace("{Conta}", conta?.Conta ?? string.Empty);
            return nome;
        }

        /// <summary>
        /// Builds one ExtratoProcessamento line per transaction. Lines are collected in a local
        /// list and appended to the batch only after the loop, so an exception on any transaction
        /// leaves the batch's Linhas unchanged.
        /// </summary>
        private void PreencherLinhasDaImportacaoDeMovimentoDeExtratoBancario(
        ExtratoConfiguracao extratoConfiguracao,
        ExtratoProcessamento extratoProcessamento,
        List<ExtratoTransacao> listaExtratoTransacao,
        List<ExtratoConfiguracaoCategoria> categoriasDeLancamento,
        ILayoutDeExtrato layout = null,
        IExtratoBancarioOnlineApi extratoBancarioOnlineApi = null,
        Action<int, int, string> barraProgresso = null)
        {
            var linhas = new List<ExtratoProcessamentoLinha>();
            var filiais = ObterListaDeFiliais();

            string descricaoLayout = $"{layout?.CodigoDoLayout} - {layout?.DescricaoDoLayout}";

            // File imports pass a layout and API imports pass an API descriptor. The description
            // always comes from whichever one is present.
            if (layout == null)
            {
                descricaoLayout = $"{extratoBancarioOnlineApi?.CodigoApi} - {extratoBancarioOnlineApi?.DescricaoApi}";
            }

            var idCategoriaDoLancamentos = categoriasDeLancamento.Select(x => x.Id).ToArray();

            // The accounts of all categories are read in one query and then distributed by
            // CategoriaId. ObterContaContasDaCategoria later relies on each category's Contas
            // being filled here.
            var contasDasCategorias = _todosOsExtratoConfiguracaoCategoriaConta.ObterTodosPor(idCategoriaDoLancamentos);

            categoriasDeLancamento.ForEach(x => x.Contas = contasDasCategorias
                .Where(c => c.CategoriaId == x.Id).ToList());

            // The configuration's bank accounts are loaded only when its list is empty. The
            // configuration object is changed in place, so the branch lookup by bank account can
            // find them.
            if (!extratoConfiguracao.Contas.Any())
                extratoConfiguracao.Contas = _todosOsExtratoConfiguracaoContas.ObterTodosPor(new[] { extratoConfiguracao.Id });

            var contadoDePreparacao = 0;
            var totalDePreparacao = listaExtratoTransacao.Count;

            var mensagemDePreparacao = $"Preparando as linhas do arquivo [{extratoProcessamento.Id}-{extratoProcessamento.Descricao}]! ";
            barraProgresso?.Invoke(contadoDePreparacao, totalDePreparacao, mensagemDePreparacao);
            GerarLogSerivoSeNecessario(mensagemDePreparacao.FormatarMensagemProgresso(contadoDePreparacao, totalDePreparacao, true));
            // Whether multiple branches are enabled is read once for the whole loop. It decides
            // how a bank account is mapped to a branch.
            var detalhamento = _detalhesDaEmpresa.Obter(null);
            for (var i = 0; i < totalDePreparacao; i++)
            {
                var transacao = listaExtratoTransacao[i];

                contadoDePreparacao++;

                MostrarProgressoPreparacaoExtrato(totalDePreparacao, contadoDePreparacao, transacao, barraProgresso);

                var filial = ObterFilialDaTransacao(extratoConfiguracao, filiais, transacao,
                    detalhamento.MultiplasFiliaisAtivada);

                // A transaction without a branch is skipped only when the configuration says so.
                // Otherwise it is kept with branch code 0 and no CNPJ.
                if (filial == null && extratoConfiguracao.NaoImportarLoteDeExtratoDeFilialNaoCadastrada) continue;


                // Categories are matched by exact code against the trimmed occurrence type. An
                // unknown occurrence aborts the whole import rather than dropping the line.
                var categoria = categoriasDeLancamento.FirstOrDefault(x => x.CategoriaCodigo == transacao.TipoOcorrencia?.Trim());

                if (categoria?.CategoriaCodigo == null)
                    throw new Exception(
                        $"Categoria de Lançamento [{transacao.TipoOcorrencia?.Trim()}], não cadastrada para o banco [{extratoConfiguracao.BancoCodigo} - {extratoConfiguracao.BancoNome}], para o Layout [{descricaoLayout}]" +
                        "\nInformação: " +
                        $"Histórico do Lançamento [{transacao.Historico}] ");

                // The history is formatted before the conversion helpers below rewrite the
                // transaction's agency, account, agreement, document and origin fields in place.
                var historico = FormatarHistorico(extratoConfiguracao, transacao);

                ConverterAgenciaEConta(transacao);

                ConverteConvenio(transacao);

                ConverteNumeroDocumento(transacao);

                FormataBancoOrigem(extratoConfiguracao.BancoCodigo, transacao);

                FormataAgenciaEContaOrigem(transacao);

                var tipoDeLancamentoEnum = ObterTipoDeLancamento(transacao, categoria);

                // Text fields are upper-cased and stripped of accents and symbols. Documento is
                // cut to 50 characters before that cleanup, while CodigoIdentificadorExtrato keeps
                // the same 50-character cut with only trimming applied. Accounting fields such as
                // project, dimensions and the conciliation criterion all come from the matched
                // category.
                var linha = new ExtratoProcessamentoLinha
                {
                    CodigoDaFilial = filial?.Codigo ?? 0,
                    CnpjFilial = filial?.Cnpj ?? filial?.Cpf,
                    Convenio = transacao.Convenio,
                    DataContabil = transacao.DataContabil,
                    DataLancamento = transacao.DataLancamento,
                    Banco = transacao.Banco,
                    Agencia = transacao.Agencia,
                    Conta = transacao.Conta,
                    TipoDeInscricao = transacao.TipoInscricao,
                    NumeroDaInscricao = transacao.Inscricao,
                    Documento = transacao.Documento.MaxLength(50)?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    ComplementoDocumento = transacao.ComplementoDocumento?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    NumeroLancamento = transacao.NumeroLancamento?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Categoria = $"{categoria.CategoriaCodigo?.Trim()} - {categoria.CategoriaDescricao?.Trim()}".EmMaiusculo().RemoverAcentos(),
                    Historico = historico?.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                    Ocorrencia = transacao.TipoOcorrencia,
                    ValorLancamento = transacao.ValorLancamento,
                    BancoOrigem = transacao.BancoOrigem,
                    AgenciaOrigem = transacao.AgenciaOrigem,
                    ContaOrigem = transacao.ContaOrigem,
                    TipoDeOperacaoEnum = tipoDeLancamentoEnum,
                    TipoDeLancamentoEnum = categoria.TipoLancamentoEnum,
                    OrigemDaContraPartidaEnum = categoria.OrigemDaContaContabilEnum,
                    CriterioDaConciliacaoEnum = categoria.CriterioConciliacaoEnum,
                    TransacaoIdentificadaEnum = categoria.TransacaoIdentificadaEnum,
                    Projeto = categoria.Projeto,
                    Dimensao1 = categoria.Dimensao1,
                    Dimensao2 = categoria.Dimensao2,
                    Dimensao3 = categoria.Dimensao3,
                    Dimensao4 = categoria.Dimensao4,
                    Dimensao5 = categoria.Dimensao5,
                    ItemFormularioPadrao = categoria.ItemDeFormularioPadrao,
                    SaldoInicial = transacao.SaldoInicial,
                    CodigoIdentificadorExtrato = transacao.Documento.MaxLength(50)?.Trim(),
                    TipoGerarCreditoRegistroNaoIdentificadoEnum =
                        categoria.TipoGerarCreditoRegistroNaoIdentificadoEnum,
                    TextoInformacaoComplementar = transacao.TextoInformacaoComplementar
                };

                // When the contra account comes from the category, a matching category account
                // overrides the category's project and five dimensions. When none matches, the
                // category's own values stay.
                if (linha.OrigemDaContraPartidaEnum == ExtratoOrigemDaContaContabilEnum.OrigemContaDaCategoria)
                {
                    var contaContasDaCategoria = ObterContaContasDaCategoria(linha, categoria, extratoConfiguracao);

                    if (contaContasDaCategoria != null)
                    {
                        linha.Projeto = contaContasDaCategoria.Projeto;
                        linha.Dimensao1 = contaContasDaCategoria.Dimensao1;
                        linha.Dimensao2 = contaContasDaCategoria.Dimensao2;
                        linha.Dimensao3 = contaContasDaCategoria.Dimensao3;
                        linha.Dimensao4 = contaContasDaCategoria.Dimensao4;
                        linha.Dimensao5 = contaContasDaCategoria.Dimensao5;
                    }
                }

                linhas.Add(linha);
            }

            // A final progress report with the processed count is issued after the loop, so the
            // bar reaches its total even when the throttled per-line updates skipped the last
            // lines.
            mensagemDePreparacao = "Extrados preparados {0} de {1} ";
            barraProgresso?.Invoke(contadoDePreparacao, totalDePreparacao, mensagemDePreparacao.FormatarMensagemProgresso(contadoDePreparacao, totalDePreparacao, false));
            GerarLogSerivoSeNecessario(mensagemDePreparacao.FormatarMensagemProgresso(contadoDePreparacao, totalDePreparacao, true));
            extratoProcessamento.Linhas.AddRange(linhas);
        }

        /// <summary>
        /// Throttles progress reporting. When the total exceeds the configured limit, only every
        /// limit-th line is reported, with a count message: a limit of 100 and 250 lines report at
        /// 100 and 200. For smaller totals every line is reported with its origin account, value
        /// and history.
        /// </summary>
        private void MostrarProgressoPreparacaoExtrato(int totalDeExtratros, int progressoAtual, ExtratoTransacao transacao, Action<int, int, string> barraProgresso = null)
        {
            var limiteParaAtualizarAMensagemPorQuantidadeDeLinhas = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();


            if (totalDeExtratros > limiteParaAtualizarAMensagemPorQuantidadeDeLinhas)
            {
                if (progressoAtual % limiteParaAtualizarAMensagemPorQuantidadeDeLinhas != 0)
                    return;


                var mensagem = "Extrados preparados {0} de {1} ";
                barraProgresso?.Invoke(progressoAtual, totalDeExtratros, mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros, false));
                GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros, true));
            }
            else
            {

                var mensagem =
                    $"Preparando o extrato da conta origem [{transacao.ContaOrigem}], valor [{transacao.ValorLancamento}] de histórico [{transacao.Historico}] ";
                barraProgresso?.Invoke(progressoAtual, totalDeExtratros, mensagem);
                GerarLogSerivoSeNecessario(mensagem.FormatarMensagemProgresso(progressoAtual, totalDeExtratros, true));
            }
        }

        /// <summary>
        /// Finds the branch a transaction belongs to, either through its bank account or through
        /// the CNPJ/CPF in the transaction's registration number. The bank-account path throws when
        /// the account or its branch is missing. The document path returns null when no branch
        /// matches, and the caller decides whether to skip the line.
        /// </summary>
        private Filial ObterFilialDaTransacao(
            ExtratoConfiguracao extratoConfiguracao,
            List<Filial> filiais,
            ExtratoTransacao transacao, bool multiplasFiliaisAtivada)
        {
            // The bank-account route is forced for OFX-layout imports whose transaction has no
            // registration number, because the document match below would have nothing to compare.
            var usarContaBancariaParaAsFiliais = string.IsNullOrEmpty(transacao.Inscricao)
                                                 && extratoConfiguracao.Layout == new ExtratoPadraoOfxLayout().CodigoDoLayout;


            if (extratoConfiguracao.ConsiderarFilialDaContaBancaria || usarContaBancariaParaAsFiliais)
            {
                var contaBancariaFilial = ObterContaBancariaDaFilial(extratoConfiguracao, transacao)
                                        ?? throw new Exception($"Conta bancária [{transacao.Agencia}-{transacao.Conta}] não encontrada");

                // With multiple branches disabled, the first branch in the list is used whatever
                // branch the account is linked to.
                var filialLocalizada = multiplasFiliaisAtivada
                    ? filiais.FirstOrDefault(x => x.Codigo == contaBancariaFilial.CodigoDaFilial)
                    : filiais.FirstOrDefault();

                return filialLocalizada ?? throw new Exception($"Conta bancária [{transacao.Agencia}-{transacao.Conta}] sem filial cadastrada!");
            }

            // A branch matches when exactly one of its CNPJ or its CPF equals the registration
            // number, because of the exclusive-or. The CPF comparison left-pads both sides with
            // zeros to 14 characters, so CPF "12345678901" becomes "00012345678901" and matches a
            // registration number written either way. The CNPJ comparison uses no padding.
            var filial = filiais.FirstOrDefault(x => (x.Cnpj ?? string.Empty).RemovaSimbolos().Equals(transacao.Inscricao?.Trim())
                                                         ^ (!string.IsNullOrEmpty(x.Cpf) && (x.Cpf ?? string.Empty).RemovaSimbolos().PadLeft(14, '0').Equals(transacao.Inscricao?.Trim().PadLeft(14, '0')))
            );

            return filial;


        }
    }
}
