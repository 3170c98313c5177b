/*
 * Builds and processes outgoing partner-registration files (remessas) for a credit-administration
 * agreement. A remessa is created in open status, then partners are attached to it as lines.
 * Processar then reloads the remessa, agreement, layout and current account, picks an unused file
 * name and has the current account write the file to disk. It reads that file back and saves the
 * file, the remessa status, the layout sequences and the partner "data sent" flags in one
 * transaction. Other methods export stored files, delete remessas or lines, reopen a processed
 * remessa and map partners to CadastroParceiro records, splitting phone numbers according to a
 * general-parameter setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using static System.String;

namespace MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais
{
    public class ServicoRemessaDadosParceiros : IServicoRemessaDadosParceiros
    {
        /// <summary>
        /// Injected collaborators only; the service keeps no other per-instance state, so all
        /// progress lives in the entities passed in or reloaded.
        /// </summary>
        private readonly IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrente;
        private readonly ITodasAsRemessaDadosParceiros _todasAsRemessaDadosParceiros;
        private readonly ITodasAsRemessaDadosParceirosLinha _todasAsRemessaDadosParceirosLinha;
        private readonly ITodasAsRemessaDadosParceirosArquivo _todasAsRemessaDadosParceirosArquivo;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly ITodosOsArquivo _todosOsArquivo;
        private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
        private readonly ITodosOsAdminCreditoLayout _todosOsAdminCreditoLayout;
        private readonly IServicoDeFilial _servicoDeFilial;
        private readonly IServicoDeInfraArquivo _servicoDeInfraArquivo;
        private readonly IServicoDeParceiro _servicoDeParceiro;
        private readonly IServicoAdminCreditoRemessa _servicoAdminCreditoRemessa;
        private readonly ITodosOsParceiroAtualizarDados _todosOsParceiroAtualizarDados;
        private readonly ITodosOsParametrosGerais _todosOsParametrosGerais;


        public ServicoRemessaDadosParceiros(IServicoDeContaCorrenteAdminCredito servicoDeContaCorrente
            , ITodasAsRemessaDadosParceiros todasAsRemessaDadosParceiros
            , ITodasAsRemessaDadosParceirosLinha todasAsRemessaDadosParceirosLinha
            , ITodasAsRemessaDadosParceirosArquivo todasAsRemessaDadosParceirosArquivo
            , IControleDeTransacao controleDeTransacao, IUsuarioConectado usuarioConectado
            , ITodosOsArquivo todosOsArquivo, IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito
            , ITodosOsAdminCreditoLayout todosOsAdminCreditoLayout, IServicoDeFilial servicoDeFilial
            , IServicoDeInfraArquivo servicoDeInfraArquivo, IServicoDeParceiro servicoDeParceiro
            , IServicoAdminCreditoRemessa servicoAdminCreditoRemessa
            , ITodosOsParceiroAtualizarDados todosOsParceiroAtualizarDados
            , ITodosOsParametrosGerais todosOsParametrosGerais)
        {
            _servicoDeContaCorrente = servicoDeContaCorrente;
            _todasAsRemessaDadosParceiros = todasAsRemessaDadosParceiros;
            _todasAsRemessaDadosParceirosLinha = todasAsRemessaDadosParceirosLinha;
            _todasAsRemessaDadosParceirosArquivo = todasAsRemessaDadosParceirosArquivo;
            _controleDeTransacao = controleDeTransacao;
            _usuarioConectado = usuarioConectado;
            _todosOsArquivo = todosOsArquivo;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _todosOsAdminCreditoLayout = todosOsAdminCreditoLayout;
            _servicoDeFilial = servicoDeFilial;
            _servicoDeInfraArquivo = servicoDeInfraArquivo;
            _servicoDeParceiro = servicoDeParceiro;
            _servicoAdminCreditoRemessa = servicoAdminCreditoRemessa;
            _todosOsParceiroAtualizarDados = todosOsParceiroAtualizarDados;
            _todosOsParametrosGerais = todosOsParametrosGerais;
        }

        /// <summary>
        /// Tries file sequences from arquivoSequenciaInicial up to arquivoSequenciaInicialFinal
        /// inclusive and returns the first generated name not already recorded as processed for the
        /// agreement. It returns Empty when every candidate is taken or when the start is above the
        /// end. Example: Processar passes 1 and 3, names for 1 and 2 exist, so the name for
        /// sequence 3 is returned.
        /// </summary>
        private string ObterNomeDoArquivo(ConvenioAdminCredito convenio, string nomeDoArquivoDeRemessa, int sequenciaRemessa, int arquivoSequenciaInicial,
            int arquivoSequenciaInicialFinal, string raizCnpj)
        {
            for (var sequenciaDoArquivo = arquivoSequenciaInicial;
            sequenciaDoArquivo <= arquivoSequenciaInicialFinal;
            sequenciaDoArquivo++)
            {
                var nomeDoArquivo = _servicoAdminCreditoRemessa.ObterNomeDoArquivo(nomeDoArquivoDeRemessa, sequenciaDoArquivo, sequenciaRemessa, raizCnpj);

                if (!ExisteArquivoProcessado(nomeDoArquivo, convenio.Codigo))
                    return nomeDoArquivo;
            }

            return Empty;
        }

        /// <summary>
        /// The agreement's Codigo is what callers pass as contratoId, so the uniqueness check is
        /// per agreement.
        /// </summary>
        private bool ExisteArquivoProcessado(string nomeDoArquivo, int contratoId)
        {
            return _todasAsRemessaDadosParceiros.ExisteArquivoProcessado(nomeDoArquivo, contratoId);
        }
        /// <summary>
        /// Must run before AdicionarParceirosNaRemessa, because lines take their RemessaId from the
        /// Codigo assigned here. This insert is not wrapped in a transaction.
        /// </summary>
        public AdminCreditoRemessaDadosParceiros AdicionarRemessa(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento)
        {
            var remessaDadosParceiros = ObterNovaRemessaDeDadosCadastrais(convenio, layoutRemessa, tipoMovimento);

            remessaDadosParceiros.Codigo = _todasAsRemessaDadosParceiros.Incluir(remessaDadosParceiros);

            return remessaDadosParceiros;
        }
        /// <summary>
        /// All lines are inserted inside one transaction, and Complete is only reached after the
        /// insert returns without throwing.
        /// </summary>
        public void AdicionarParceirosNaRemessa(AdminCreditoRemessaDadosParceiros remessaDadosParceiros, List<Parceiro> parceirosParaRemessa)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {

                var remessaParceiros = ConverterParceiroEmLinhaRemessa(parceirosParaRemessa, remessaDadosParceiros);

                _todasAsRemessaDadosParceirosLinha.Incluir(remessaParceiros);

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Builds one line per partner, in input order, each marked EmRemessa. Duplicate partners
        /// in the input give duplicate lines, and an empty list yields an empty insert batch.
        /// </summary>
        private List<RemessaDadosParceirosLinha> ConverterParceiroEmLinhaRemessa(List<Parceiro> parceirosParaRemessa,
            AdminCreditoRemessaDadosParceiros remessaDadosParceiros)
        {
            return parceirosParaRemessa.Select(c => new RemessaDadosParceirosLinha
            {
                RemessaId = remessaDadosParceiros.Codigo,
                ParceiroCodigo = c.Codigo,
                ParceiroNome = c.RazaoSocial,
                NomeFantasia = c.NomeFantasia,
                CpfCnpj = c.CpfCnpj,
                EstadoUf = c.EstadoUf,
                AdminCreditoStatus = AdminCreditoStatusEnum.EmRemessa.To<int>()
                
            }).ToList();

        }

        /// <summary>
        /// Codigo stays unset here; it is filled by the repository insert in AdicionarRemessa. The
        /// user name comes from the connected user at creation time.
        /// </summary>
        private AdminCreditoRemessaDadosParceiros ObterNovaRemessaDeDadosCadastrais(ConvenioAdminCredito convenio, string layoutRemessa, int tipoMovimento)
        {
            var remessa = new AdminCreditoRemessaDadosParceiros
            {
                DataRemessa = DateTime.Now,
                StatusEnum = RemessaCobrancaStatusEnum.EmAberto,
                ConvenioId = convenio.Codigo,
                LayoutRemessa = layoutRemessa,
                TipoMovimentoId = tipoMovimento,
                Usuario = _usuarioConectado.UserName
            };

            return remessa;
        }

     
        /// <summary>
        /// Returns true on success and throws on every failure it detects. remessaArquivos, when
        /// supplied, is cleared and refilled with the generated file records. progressoArgs
        /// receives two counters and a status message.
        /// </summary>
        public bool Processar(AdminCreditoRemessaDadosParceiros remessaDadosParceiros,
            EmpresaLocal empresaLocal = null,
            List<RemessaDadosParceirosArquivo> remessaArquivos = null,
            Action<int, int, string> progressoArgs = null)
        {
            // Both counters stay zero throughout; only the progress messages change between calls.
            int linhaParaEnvio = 0, linhaEmEnvio = 0;
            if (progressoArgs != null) progressoArgs(linhaEmEnvio, linhaParaEnvio, "Iniciando processamento da remessa aguarde...");
            var contrato = _servicoDeConvenioAdminCredito.ObterPor(remessaDadosParceiros.ConvenioId);
            // The remessa is reloaded with its lines and files, so the caller's copy only supplies
            // the key and agreement id.
            var remessa = ObterPor(remessaDadosParceiros.Codigo);
            var adminCreditoLayout =
                contrato.LayoutsDoConvenio.Where(x => x.Layout == remessa.LayoutRemessa).
                FirstOrDefault();

            // Rejects an empty remessa before any sequence, file or status is touched.
            if (remessa.Linhas.Count == 0)
            {
                throw new Exception("O arquivo de remessa que está sendo processado não possui Parceiros.");
            }

            // The date is stamped before the same-day count below, so the count uses the
            // processing date rather than the creation date.
            remessa.DataRemessa = DateTime.Now;
            remessa.StatusEnum = RemessaCobrancaStatusEnum.Processada;

            var remessaArquivos_ = new List<RemessaDadosParceirosArquivo>();
            //Verifica o número de Remessa emitidas no mesmo dia para o mesmo contrato.
            var totalRemessa = _todasAsRemessaDadosParceiros.ObterPor(contrato.Codigo, RemessaCobrancaStatusEnum.Processada, remessa.DataRemessa)
                .Count();
            //obtém todos os parceiros que estão linkados com a remessa.
            var parceirosCodigos = remessa.Linhas.Select(b => b.ParceiroCodigo).ToList();
            var parceirosParaRemessa =  _servicoDeParceiro.ObterPorCodigos(parceirosCodigos);

            if (string.IsNullOrEmpty(adminCreditoLayout.DiretorioParaRemessa))
                throw new Exception("Não foi encontrado o diretório para salvar " +
                                    $"a remessa na configuração do contrato [{contrato.Codigo} - {contrato.Descricao}]");

            // Adding one guarantees at least one candidate name. Example: two remessas already
            // processed today gives 3, so sequences 1 to 3 are tried.
            totalRemessa++;
            // Layout sequences are only bumped in memory here; they reach the database with the
            // layout update inside the transaction further down.
            adminCreditoLayout.SequenciaArquivo++;
            adminCreditoLayout.SequenciaRemessa++;
            remessa.SequenciaRemessa = adminCreditoLayout.SequenciaRemessa;

            // The agreement's default branch selects the current account, and that account's
            // cedente document is passed into the file-name generation.
            var convenioFilial = contrato.FiliaisDoConvenio.Where(c => c.FilialPadrao).FirstOrDefault();
            var filialParaObterContaCorrente = _servicoDeFilial.ObterPor(convenioFilial.FilialCodigo);
            var contaCorrenteAdminCredito = _servicoDeContaCorrente.ObterContaCorrente(filialParaObterContaCorrente, remessa.LayoutRemessa, contrato);
            var nomeDoArquivoDeRemessa = ObterNomeDoArquivo(contrato, adminCreditoLayout.NomeDoArquivoDeRemessa, remessa.SequenciaRemessa, 1, totalRemessa, contaCorrenteAdminCredito.Cedente.CnpjCpf);
            var arquivoParaRemessa = _servicoDeInfraArquivo.Combinar(adminCreditoLayout.DiretorioParaRemessa, nomeDoArquivoDeRemessa);
            remessa.Descricao = nomeDoArquivoDeRemessa;
            // The current account carries the remessa number, file sequence, date and the single
            // analysis transaction that the generator writes out.
            contaCorrenteAdminCredito.NumeroRemessa = remessa.SequenciaRemessa;
            contaCorrenteAdminCredito.SequenciaArquivo = adminCreditoLayout.SequenciaArquivo;
            contaCorrenteAdminCredito.DataGeracao = remessa.DataRemessa;
            contaCorrenteAdminCredito.TransacoesAnaliseCredito = ObterTransacaoAnaliseCredito(_todosOsParametrosGerais.Obter(), parceirosParaRemessa);

            if (progressoArgs != null) progressoArgs(linhaEmEnvio, linhaParaEnvio, "Iniciando a geração do aquivo de remessa aguarde...");

            // The file exists on disk before anything is saved, so a later transaction failure
            // leaves it in the directory.
            contaCorrenteAdminCredito.GeraArquivoDeRemessa(arquivoParaRemessa);

            // Reads the generated file back so its content can be stored in the database with the
            // remessa.
            var remessaArquivo = ObterRemessaArquivo(remessa, arquivoParaRemessa);

            // Copies NumeroRemessa back from the current account, so whatever value the account
            // holds after generation is what the layout persists.
            adminCreditoLayout.SequenciaRemessa = contaCorrenteAdminCredito.NumeroRemessa;
            remessaArquivos_.Add(remessaArquivo);

            if (progressoArgs != null) progressoArgs(linhaEmEnvio, linhaParaEnvio, "Finalizando a geração do aquivo de remessa aguarde...");
            // File records, remessa status, layout sequences and partner flags are committed
            // together or not at all.
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                IncluirRemessaArquivo(remessaArquivos_);
                _todasAsRemessaDadosParceiros.Atualizar(remessa);
                _todosOsAdminCreditoLayout.Atualizar(adminCreditoLayout);

                // Only lines with a partner code produce a DadosCadastraisEnviados update; lines
                // without one are skipped.
                var dadosParceirosRemessa = remessa.Linhas.Where(x => !String.IsNullOrEmpty(x.ParceiroCodigo)).ToList();
                if (dadosParceirosRemessa.Any())
                {
                    var atualizarDadosParceiroAdminCredito = dadosParceirosRemessa.Select(x =>
                            new AtualizarDadosParceiroAdminCredito
                            {
                                ParceiroCodigo = x.ParceiroCodigo,
                                DadosCadastraisEnviados = true
                            }).
                        ToList();

                    _todosOsParceiroAtualizarDados.AtualizarStatusDadosCadastrais(atualizarDadosParceiroAdminCredito);
                }
                controleDeTransacao.Complete();
            }

            // The caller's list instance is kept and refilled, so references held by the caller
            // see the new records.
            if (remessaArquivos == null) return true;
            remessaArquivos.Clear();
            remessaArquivos_.ForEach(remessaArquivos.Add);

            return true;

        }

        /// <summary>
        /// Each Arquivo is inserted first to get its id, and only then is the linking record
        /// inserted, because it needs ArquivoId.
        /// </summary>
        private void IncluirRemessaArquivo(List<RemessaDadosParceirosArquivo> listaDeArquivos)
        {
            listaDeArquivos.ForEach(re =>
            {
                var arquivoId = _todosOsArquivo.Incluir(re.ArquivoAdminCredito);
                re.ArquivoId = arquivoId;
                _todasAsRemessaDadosParceirosArquivo.Incluir(re);
            });
        }

        /// <summary>
        /// Name, extension and content all come from the generated path, and the file date is the
        /// remessa's processing date.
        /// </summary>
        private RemessaDadosParceirosArquivo ObterRemessaArquivo(AdminCreditoRemessaDadosParceiros remessa, string arquivoParaRemessa)
        {
            var remessaArquivo = new RemessaDadosParceirosArquivo { RemessaId = remessa.Codigo };

            var conteudo = _servicoDeInfraArquivo.LerArquivo(arquivoParaRemessa);
            var extensao = _servicoDeInfraArquivo.ObterExtensaoDoArquivo(arquivoParaRemessa);
            var nome = _servicoDeInfraArquivo.ObterNomeDoArquivo(arquivoParaRemessa);

            var arquivo = new Arquivo
            {
                Nome = nome,
                Data = remessa.DataRemessa,
                Conteudo = conteudo,
                Tipo = extensao
            };

            remessaArquivo.ArquivoAdminCredito = arquivo;

            return remessaArquivo;
        }

        /// <summary>
        /// With comLinhas false, only the header is returned, and Linhas and Arquivos are left as
        /// the repository supplied them.
        /// </summary>
        public AdminCreditoRemessaDadosParceiros ObterPor(int remessaId, bool comLinhas = true)
        {
            var retorno = _todasAsRemessaDadosParceiros.ObterPor(remessaId);
            if (!comLinhas)
                return retorno;

            retorno.Linhas = _todasAsRemessaDadosParceirosLinha.ObterPor(remessaId);
            retorno.Arquivos = _todasAsRemessaDadosParceirosArquivo.ObterPor(remessaId);
            return retorno;
        }

        public List<AdminCreditoRemessaDadosParceiros> ObterPor(int convenioId, RemessaCobrancaStatusEnum statusEnum)
        {
            return _todasAsRemessaDadosParceiros.ObterPor(convenioId, statusEnum);
        }

        /// <summary>
        /// Throws when the remessa has no stored files. Each file's content is reloaded by
        /// ArquivoId before being exported to the chosen directory.
        /// </summary>
        public void SalvarArquivo(AdminCreditoRemessaDadosParceiros remessaDadosParceiros, string diretorioSelecionado)
        {
            var remessaDadosParceiros_ = ObterPor(remessaDadosParceiros.Codigo);

            if (remessaDadosParceiros_.Arquivos.IsEmpty())
                throw new Exception("Não foi encontrado arquivos de remessas no banco de dados para a remessa selecionada.");

            foreach (var remessaArquivo in remessaDadosParceiros_.Arquivos)
            {
                remessaArquivo.ArquivoAdminCredito = _todosOsArquivo.ObterPor(remessaArquivo.ArquivoId);

                _todosOsArquivo.Exportar(remessaArquivo.ArquivoAdminCredito, diretorioSelecionado, true, false);
            }
        }


        /// <summary>
        /// Deletes the remessa header and then its lines by remessa code, in one transaction.
        /// </summary>
        public void Remover(AdminCreditoRemessaDadosParceiros remessaDadosParceiros)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                _todasAsRemessaDadosParceiros.Remover(remessaDadosParceiros);

                _todasAsRemessaDadosParceirosLinha.Remover(remessaDadosParceiros.Codigo);

                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Deletes only the given lines, identified by their Codigo values.
        /// </summary>
        public void RemoverRemessaLinhas(List<RemessaDadosParceirosLinha> remessaParceiros)
        {
            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                _todasAsRemessaDadosParceirosLinha.Remover(remessaParceiros.Select(c=>c.Codigo).ToList());
                controleDeTransacao.Complete();
            }
        }

        /// <summary>
        /// Elapsed days are TimeSpan.Days, which counts only whole days, so 10 days and 23 hours
        /// still counts as 10 and passes. Only a result above 10 blocks cancellation.
        /// </summary>
        public bool Cancelar(AdminCreditoRemessaDadosParceiros remessaDadosParceiros)
        {
            var totalDeDias = (DateTime.Now - remessaDadosParceiros.DataRemessa).Days;

            //os dados já foram enviado a mais de 10 dias , nao posso cancelar.
            if (totalDeDias > 10)
                throw new Exception(
                    "Existem parceiros com status de dados cadastrais enviado. Essa remessa não pode ser cancelada");

            // Reopening removes the stored file links and resets status to EmAberto. Lines,
            // partner flags and layout sequences are left as they are, so the remessa can be
            // processed again.
            var remessaASerCancelada = ObterPor(remessaDadosParceiros.Codigo);
            remessaASerCancelada.StatusEnum = RemessaCobrancaStatusEnum.EmAberto;

            using (var controleDeTransacao = _controleDeTransacao.Crie())
            {
                _todasAsRemessaDadosParceirosArquivo.Remover(remessaASerCancelada.Codigo);

                _todasAsRemessaDadosParceiros.Atualizar(remessaASerCancelada);

                controleDeTransacao.Complete();
            }

            return true;
        }

        public List<RemessaDadosParceirosLinha> ObterRemessaLinhasPor(int remessaId)
        {
            return _todasAsRemessaDadosParceirosLinha.ObterPor(remessaId);
        }

        
        /// <summary>
        /// Every partner goes into a single TransacaoAnaliseCredito. Partners are fetched again
        /// with their address of type Entrega and their fiscal data before being mapped.
        /// </summary>
        private List<TransacaoAnaliseCredito> ObterTransacaoAnaliseCredito(ParametroGeral parametros, List<Parceiro> dadosParceiros)
        {
            var listaDeParceirosCodigos = dadosParceiros.Select(c => c.Codigo).ToList();
            var parceirosComEnderecoPadraoPagamento = _servicoDeParceiro.ObterParceirosComEnderecoEDadosFiscais(TipoDeEnderecoEnum.Entrega, listaDeParceirosCodigos);

            var transacaoAnaliseCredito = new TransacaoAnaliseCredito
            {
                DadosDoParceiro = ObterDadosParceiro(parametros, parceirosComEnderecoPadraoPagamento)
            };

            var transacoesAnaliseCredito = new List<TransacaoAnaliseCredito>
            {
                transacaoAnaliseCredito
            };

            return transacoesAnaliseCredito;
        }

        /// <summary>
        /// Inscription type is 2 for a CNPJ and 1 for a CPF, chosen from the cleaned document
        /// length.
        /// </summary>
        private List<CadastroParceiro> ObterDadosParceiro(ParametroGeral parametros, List<Parceiro> parceiros)
        {
            int tipoDeInscricao = 0;
            var tipoInscricaoCnpj = 2;
            var tipoInscricaoCpf = 1;

            return parceiros.Select((c, index) => {

                // Uses the CNPJ when it is present and not blank after trimming, otherwise the
                // CPF. The result then goes through RemovaSimbolos and may be null when neither
                // document exists.
                var cnpjCpf = (c.DadosFiscais?.Cnpj?.Trim().IsEmpty() ?? true ? c.DadosFiscais?.Cpf?.LimparCpf() : c.DadosFiscais.Cnpj.LimparCnpj())?.RemovaSimbolos();
                if (!string.IsNullOrEmpty(cnpjCpf))
                {
                    // More than 11 characters is taken as a CNPJ. Example: 14 cleaned CNPJ digits
                    // give type 2, while an 11-digit CPF gives type 1.
                    tipoDeInscricao = (cnpjCpf.Length > 11) ? tipoInscricaoCnpj : tipoInscricaoCpf;
                }
                // Missing address parts become empty strings instead of null. Text fields have
                // accents removed, and the city name comes from the address's Municipio.
                var cadastroParceiro = new CadastroParceiro
                {
                    ParceiroCodigo = c.Codigo,
                    ParceiroNome = c.RazaoSocial,
                    CpfCnpj = cnpjCpf,
                    TipoDeEndereco = c.EnderecoPadraoPagamento?.TipoDeLogradouro?.RemoverAcentos() ?? "",
                    Endereco = c.EnderecoPadraoPagamento?.Logradouro?.RemoverAcentos() ?? "",
                    NumeroDoEndereco = c.EnderecoPadraoPagamento?.Numero?.RemoverAcentos() ?? "",
                    ComplementoDoEndereco = c.EnderecoPadraoPagamento?.Complemento?.RemoverAcentos() ?? "",
                    BairroDoFavorecido = c.EnderecoPadraoPagamento?.Bairro?.RemoverAcentos() ?? "",
                    Cidade = c.EnderecoPadraoPagamento?.Municipio?.Nome ?? "",
                    Uf = c.EnderecoPadraoPagamento?.Estado ?? "",
                    Cep = c.EnderecoPadraoPagamento?.Cep?.RemoveCharacter("-.", "") ?? "",
                    EnderecoDeEmail = c.Email ?? "",
                    TipoDeInscricao = tipoDeInscricao.ToString(),
                    InscricaoEstadual = c.DadosFiscais?.InscricaoEstadual ?? "",
                    
                };
                // Phone fields are filled last because their layout depends on the
                // general-parameter setting.
                PreencherTelefonesDoParceiro(cadastroParceiro, parametros, c);

                return cadastroParceiro;
            }).ToList();
        }

        /// <summary>
        /// A setting not covered by the three cases leaves Ddd and Telefone unset.
        /// </summary>
        private void PreencherTelefonesDoParceiro(CadastroParceiro cadastroParceiro, ParametroGeral parametro, Parceiro parceiro)
        {
            switch (parametro.ConfigTelefoneNoParceiroEnum)
            {
                case ConfiguracaoDeTelefoneNoParceiroEnum.AmbosCamposDddMaisTelefone:
                    // Telefone1 is used when it is non-empty, otherwise Telefone2. Ddd is the
                    // cleaned number passed through MaxLength(2).
                    cadastroParceiro.Ddd = !string.IsNullOrEmpty(parceiro.Telefone1) ? parceiro.Telefone1.RetornaSomenteNumeros()?.TrimStart('0').MaxLength(2) : parceiro.Telefone2?.RetornaSomenteNumeros()?.TrimStart('0').MaxLength(2);
                    // Telefone is the cleaned number after its first two characters, and it is
                    // empty when fewer than two remain. Example: 011987654321 becomes 11987654321
                    // after the leading zero is trimmed, giving Telefone 987654321.
                    cadastroParceiro.Telefone =
                        (!string.IsNullOrEmpty(parceiro.Telefone1)
                            ? (parceiro.Telefone1.RetornaSomenteNumeros()?.TrimStart('0'))
                            : (parceiro.Telefone2?.RetornaSomenteNumeros()?.TrimStart('0')))?.Length >= 2
                            ? (!string.IsNullOrEmpty(parceiro.Telefone1)
                                ? (parceiro.Telefone1.RetornaSomenteNumeros()?.TrimStart('0'))
                                : (parceiro.Telefone2?.RetornaSomenteNumeros()?.TrimStart('0')))?.Substring(2)
                            : string.Empty;
                    break;
                case ConfiguracaoDeTelefoneNoParceiroEnum.Telefone1MaisTelefone2:
                    // Telefone1 supplies only the DDD, and Telefone2 is copied unchanged as the
                    // phone number.
                    cadastroParceiro.Ddd = parceiro.Telefone1?.RetornaSomenteNumeros()?.TrimStart('0').MaxLength(2) ?? "";
                    cadastroParceiro.Telefone = parceiro.Telefone2 ?? "";
                    break;
                case ConfiguracaoDeTelefoneNoParceiroEnum.Telefone2MaisTelefone1:

                    // Mirror of the previous case: the DDD comes from Telefone2, and Telefone1 is
                    // copied unchanged.
                    cadastroParceiro.Ddd = parceiro.Telefone2?.RetornaSomenteNumeros()?.TrimStart('0').MaxLength(2) ?? "";

                    cadastroParceiro.Telefone = parceiro.Telefone1 ?? "";
                    break;
            }
        }
    }
}
