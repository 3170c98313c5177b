/*
 * Reads, saves and imports local company records and their certificates. Every company read goes
 * through DescriptografarSenhaDoEmail, so callers get the e-mail password as
 * CryptoHelper.DecryptStringAndNotError returns it. Both Salvar overloads compare incoming
 * companies with the stored ones by Codigo and public properties, and write inside a transaction
 * from _controleDeTransacao. Updated companies are diffed by ObterLogDeAlteracao, and SalvarLog
 * writes the diff to the cadastre log. Searches build a list of the injected filter instances in
 * ObterPor(FiltroEmpresaLocal), setting each one anew per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.Comum.Validacoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.LogsCadastro;

namespace MeldeVel.Dominio.CobrancaBancaria.Empresa
{
    /// <summary>
    /// Keeps the local companies. The e-mail password is stored encrypted and handed out
    /// decrypted; a certificate password is stored encrypted with the add-on's own key. Every
    /// change of a stored company is logged field by field.
    /// </summary>
    public class ServicoDeEmpresaLocal : IServicoDeEmpresaLocal
    {
        /// <summary>
        /// -1 marks a branch not chosen, and also a certificate detached from any company. 0 is the
        /// default branch, used whenever multi-branch is off.
        /// </summary>
        private const int FilialNaoInformada = -1;
        private const int FilialPadrao = 0;

        private readonly ITodasAsEmpresaLocal _todasAsEmpresaLocal;
        private readonly ITodasAsEmpresaEmailPorProjeto _todasAsEmpresaEmailPorProjeto;
        private readonly ITodosOsCertificado _todosOsCertificado;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;
        private readonly IServicoDeConfiguracoesDoSap _servicoDeConfiguracoesDoSap;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly IServicoLogCadastro _servicoLogCadastro;
        private readonly IValidator<EmpresaLocal> _validadorDeEmpresaLocal;
        private readonly IValidator<Certificado> _validadorDeCertificado;
        /// <summary>
        /// Single injected filter instances. ObterPor(FiltroEmpresaLocal) sets their properties on
        /// each call before passing them to the repository.
        /// </summary>
        private readonly IFiltroEmpresaLocalPorCodigo _filtroPorCodigo;
        private readonly IFiltroEmpresaLocalPorBancoDados _filtroPorBancoDados;
        private readonly IFiltroEmpresaLocalPorCodigoDaFilial _filtroPorCodigoDaFilial;
        private readonly IFiltroEmpresaLocalPorServicoHabilitado _filtroPorServicoHabilitado;
        private readonly IFiltroEmpresaLocalPorImpressaoAutomatica _filtroPorImpressaoAutomatica;
        private readonly IFiltroEmpresaLocalPorEnviarEmail _filtroPorEnviarEmail;

        public ServicoDeEmpresaLocal(ITodasAsEmpresaLocal todasAsEmpresaLocal,
            ITodasAsEmpresaEmailPorProjeto todasAsEmpresaEmailPorProjeto,
            ITodosOsCertificado todosOsCertificado,
            IServicoCertificado servicoCertificado,
            ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
            IServicoDeConfiguracoesDoSap servicoDeConfiguracoesDoSap,
            IEmpresaDoSapConectada empresaDoSapConectada,
            IBancoDeDadosAddon bancoDeDadosAddon,
            IUsuarioConectado usuarioConectado,
            IControleDeTransacao controleDeTransacao,
            IServicoLogCadastro servicoLogCadastro,
            IValidator<EmpresaLocal> validadorDeEmpresaLocal,
            IValidator<Certificado> validadorDeCertificado,
            IFiltroEmpresaLocalPorCodigo filtroPorCodigo,
            IFiltroEmpresaLocalPorBancoDados filtroPorBancoDados,
            IFiltroEmpresaLocalPorCodigoDaFilial filtroPorCodigoDaFilial,
            IFiltroEmpresaLocalPorServicoHabilitado filtroPorServicoHabilitado,
            IFiltroEmpresaLocalPorImpressaoAutomatica filtroPorImpressaoAutomatica,
            IFiltroEmpresaLocalPorEnviarEmail filtroPorEnviarEmail)
        {
            _todasAsEmpresaLocal = todasAsEmpresaLocal;
            _todasAsEmpresaEmailPorProjeto = todasAsEmpresaEmailPorProjeto;
            _todosOsCertificado = todosOsCertificado;
            _servicoCertificado = servicoCertificado;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
            _servicoDeConfiguracoesDoSap = servicoDeConfiguracoesDoSap;
            _empresaDoSapConectada = empresaDoSapConectada;
            _bancoDeDadosAddon = bancoDeDadosAddon;
            _usuarioConectado = usuarioConectado;
            _controleDeTransacao = controleDeTransacao;
            _servicoLogCadastro = servicoLogCadastro;
            _validadorDeEmpresaLocal = validadorDeEmpresaLocal;
            _validadorDeCertificado = validadorDeCertificado;
            _filtroPorCodigo = filtroPorCodigo;
            _filtroPorBancoDados = filtroPorBancoDados;
            _filtroPorCodigoDaFilial = filtroPorCodigoDaFilial;
            _filtroPorServicoHabilitado = filtroPorServicoHabilitado;
            _filtroPorImpressaoAutomatica = filtroPorImpressaoAutomatica;
            _filtroPorEnviarEmail = filtroPorEnviarEmail;
        }

        /// <summary>
        /// With its e-mails per project and the certificates of its branch; null when no company has
        /// the code.
        /// </summary>
        public EmpresaLocal ObterPor(int codigo)
        {
            // This path reads the repository directly, so the password is decrypted here rather
            // than by a list overload.
            var empresa = _todasAsEmpresaLocal.ObterPor(codigo);
            if (empresa == null)
                return null;

            DescriptografarSenhaDoEmail(empresa);
            // E-mails per project are looked up by the company's database name, not its code, so
            // companies sharing a database get the same list.
            empresa.EmailsPorProjeto = _todasAsEmpresaEmailPorProjeto.ObterTodosPor(empresa.BancoDeDados);
            // With multi-branch off, every company gets the default branch's certificates.
            empresa.Certificados = ObterCertificadosPor(empresa);
            return empresa;
        }

        public List<EmpresaLocal> ObterPor(List<int> codigos) =>
            ObterPor(new FiltroEmpresaLocal { Codigos = codigos });

        public List<EmpresaLocal> ObterPor(string bancoDeDados) =>
            ObterPor(new FiltroEmpresaLocal { BancoDeDados = bancoDeDados });

        /// <summary>
        /// Each part of the filter that is filled in narrows the result; an empty filter gives every
        /// company.
        /// </summary>
        public List<EmpresaLocal> ObterPor(FiltroEmpresaLocal filtro)
        {
            var filtros = new List<IFiltroEmpresaLocal>();

            // The ?.Any() == true test treats a null list like an empty one and leaves the
            // criterion out.
            if (filtro.Codigos?.Any() == true)
            {
                _filtroPorCodigo.Codigos = filtro.Codigos;
                filtros.Add(_filtroPorCodigo);
            }

            if (!string.IsNullOrEmpty(filtro.BancoDeDados))
            {
                _filtroPorBancoDados.BancoDeDados = filtro.BancoDeDados;
                filtros.Add(_filtroPorBancoDados);
            }

            if (filtro.CodigosDeFilial?.Any() == true)
            {
                _filtroPorCodigoDaFilial.CodigosDeFilial = filtro.CodigosDeFilial;
                filtros.Add(_filtroPorCodigoDaFilial);
            }

            // Boolean criteria are only ever set to true. A false flag means no filter, not "only
            // those without it".
            if (filtro.ServicoHabilitado)
            {
                _filtroPorServicoHabilitado.ServicoHabilitado = true;
                filtros.Add(_filtroPorServicoHabilitado);
            }

            if (filtro.ImpressaoAutomatica)
            {
                _filtroPorImpressaoAutomatica.ImpressaoAutomatica = true;
                filtros.Add(_filtroPorImpressaoAutomatica);
            }

            if (filtro.EnviarBoletoDanfeXml)
            {
                _filtroPorEnviarEmail.EnviarBoletoDanfeXml = true;
                filtros.Add(_filtroPorEnviarEmail);
            }

            // The repository result is decrypted in place; a null list passes through as null.
            return DescriptografarSenhaDoEmail(_todasAsEmpresaLocal.ObterPor(filtros.ToArray()));
        }

        public List<EmpresaLocal> ObterTodas() =>
            DescriptografarSenhaDoEmail(_todasAsEmpresaLocal.ObterTodas());

        public List<EmpresaLocal> ObterTodasPorTaxNfeOuTaxNfse() =>
            DescriptografarSenhaDoEmail(_todasAsEmpresaLocal.ObterTodasPorTaxNfeOuTaxNfse());

        /// <summary>
        /// The company of the database and branch; throws when none or more than one has them. With
        /// no database, the branch alone decides.
        /// </summary>
        public EmpresaLocal ObterEmpresaOuExcessao(string bancoDeDados, int filialId)
        {
            // An empty database name is skipped by ObterPor, so the branch alone applies. For
            // example, (null, 2) matches every company of branch 2 across databases and throws if
            // there are two.
            var empresas = ObterPor(new FiltroEmpresaLocal { BancoDeDados = bancoDeDados, CodigosDeFilial = new List<int> { filialId } });

            if (!empresas.Any())
                throw new Exception($"Não encontrado empresa cadastrada com o banco de dados [{bancoDeDados}] e filial [{filialId}]");

            if (empresas.Count > 1)
                throw new Exception($"Foi encontrado mais de uma empresa cadastrada com o banco de dados [{bancoDeDados}] e filial [{filialId}]");

            return empresas.Single();
        }

        /// <summary>
        /// The first company of the database; throws when it has none.
        /// </summary>
        public EmpresaLocal ObterEmpresaOuExcessao(string bancoDeDados)
        {
            // With several companies in the database, whichever the repository returns first is
            // used.
            var empresa = ObterPor(bancoDeDados).FirstOrDefault();

            return empresa ?? throw new Exception("Não encontrado empresa cadastrada com o banco de dados");
        }

        public List<EmpresaEmailPorProjeto> ObterEmailsPorProjeto(string bancoDeDados, List<string> projetos) =>
            _todasAsEmpresaEmailPorProjeto.ObterPor(bancoDeDados, projetos);

        /// <summary>
        /// Certificates belong to a branch; with multi-branch off they all sit on the default
        /// branch.
        /// </summary>
        public List<Certificado> ObterCertificadosPor(EmpresaLocal empresa) =>
            _todosOsCertificado.ObterTodosPor(_servicoDeConfiguracoesDoSap.MultiFilialEstaHabilitado() ? empresa.CodigoDaFilial : FilialPadrao);

        /// <summary>
        /// Saves the whole list: stored companies missing from it are removed (refused while they
        /// have slips), new ones are inserted and changed ones updated. A branch of -1 (none
        /// chosen) is stored as the default branch 0.
        /// </summary>
        public void Salvar(List<EmpresaLocal> empresasLocal)
        {
            // Done before the comparison, so a company sent with -1 is compared and stored with 0.
            // This also changes the caller's objects.
            empresasLocal.Where(e => e.CodigoDaFilial == FilialNaoInformada).ToList().ForEach(e => e.CodigoDaFilial = FilialPadrao);

            // The stored state is the baseline, and membership is decided by Codigo only.
            var empresasDoBanco = ObterTodas();
            var codigos = empresasLocal.Select(e => e.Codigo).ToList();
            var codigosDoBanco = empresasDoBanco.Select(e => e.Codigo).ToList();

            // For example, stored codes {1,2,3} and incoming {2,3,4}: 1 is removed, 4 is inserted,
            // and 2 and 3 are updated only if a public property differs.
            var paraRemover = empresasDoBanco.Where(e => !codigos.Contains(e.Codigo)).ToList();
            var paraIncluir = empresasLocal.Where(e => !codigosDoBanco.Contains(e.Codigo)).ToList();
            var paraAtualizar = empresasLocal
                .Select(e => (empresa: e, doBanco: empresasDoBanco.FirstOrDefault(b => b.Codigo == e.Codigo)))
                .Where(x => x.doBanco != null && !x.empresa.PublicInstancePropertiesEqual(x.doBanco))
                .ToList();

            // Validation runs inside the using block, so a validator exception leaves the block
            // before Complete and before any repository write.
            using (var transacao = _controleDeTransacao.Crie())
            {
                paraRemover.ForEach(_validadorDeEmpresaLocal.ValidParaRemover);
                paraIncluir.ForEach(e => _validadorDeEmpresaLocal.ValideParaIncluir(e));
                paraAtualizar.ForEach(x => _validadorDeEmpresaLocal.ValideParaAtualizar(x.empresa));

                if (paraRemover.Any())
                    _todasAsEmpresaLocal.Remover(paraRemover);

                if (paraIncluir.Any())
                    _todasAsEmpresaLocal.Incluir(paraIncluir);

                if (paraAtualizar.Any())
                {
                    _todasAsEmpresaLocal.Atualizar(paraAtualizar.Select(x => x.empresa).ToList());
                    // Log rows are built from each (incoming, stored) pair of updated companies
                    // only; inserts and removals are not logged here.
                    SalvarLog(paraAtualizar.SelectMany(x => ObterLogDeAlteracao(x.empresa, x.doBanco)).ToList());
                }

                transacao.Complete();
            }
        }

        /// <summary>
        /// Inserts a new company or updates a changed one, with the e-mail password encrypted; an
        /// unchanged company is not written.
        /// </summary>
        public void Salvar(EmpresaLocal empresaLocal)
        {
            // Read straight from the repository, so it is decrypted here to compare plain text
            // with plain text.
            var empresaDoBanco = _todasAsEmpresaLocal.ObterPor(empresaLocal.Codigo);
            if (empresaDoBanco != null)
                DescriptografarSenhaDoEmail(empresaDoBanco);

            using (var transacao = _controleDeTransacao.Crie())
            {
                // The insert path writes no log. An unchanged company reaches Complete with
                // nothing written.
                if (empresaDoBanco == null)
                {
                    _validadorDeEmpresaLocal.ValideParaIncluir(empresaLocal);
                    empresaLocal.EmailSenha = CryptoHelper.EncryptString(empresaLocal.EmailSenha);
                    _todasAsEmpresaLocal.Incluir(new List<EmpresaLocal> { empresaLocal });
                }
                else if (!empresaLocal.PublicInstancePropertiesEqual(empresaDoBanco))
                {
                    _validadorDeEmpresaLocal.ValideParaAtualizar(empresaLocal);
                    // Compared while both passwords are plain, so the log never holds one.
                    var log = ObterLogDeAlteracao(empresaLocal, empresaDoBanco);
                    // Encrypted only after the diff, and on the caller's object, so after saving
                    // its EmailSenha holds the encrypted text.
                    empresaLocal.EmailSenha = CryptoHelper.EncryptString(empresaLocal.EmailSenha);
                    _todasAsEmpresaLocal.Atualizar(new List<EmpresaLocal> { empresaLocal });
                    SalvarLog(log);
                }

                transacao.Complete();
            }
        }

        /// <summary>
        /// Sets every certificate on no branch (-1), so it no longer belongs to the company.
        /// </summary>
        public void RemoverVincularCertificadoEmpresa(List<Certificado> certificados)
        {
            certificados.ForEach(c => c.FilialCodigo = FilialNaoInformada);
            _todosOsCertificado.Atualizar(certificados);
        }

        /// <summary>
        /// Stores the certificate file first and keeps its id; the password is stored encrypted.
        /// A stored certificate keeps its creation date and user. Nothing is done for null.
        /// </summary>
        public void SalvarCertificado(Certificado certificado)
        {
            if (certificado == null)
                return;

            // Checked with the default rule set plus the password rule set before anything is
            // changed or stored.
            _validadorDeCertificado.ValidateAndThrow(certificado, $"default,{RulesSetNames.VALIDARSENHA}");

            // Without multi-branch, every certificate is forced onto branch 0, matching what
            // ObterCertificadosPor reads.
            if (!_servicoDeConfiguracoesDoSap.MultiFilialEstaHabilitado())
                certificado.FilialCodigo = FilialPadrao;

            // The file is inserted first so the certificate row can hold its ArquivoId. A
            // certificate without a file keeps the ArquivoId it already has.
            if (certificado.Arquivo != null)
                certificado.ArquivoId = _todosOsDeArquivosCobranca.Incluir(certificado.Arquivo);

            // Uses the EncryptString extension, not the CryptoHelper.EncryptString used for the
            // e-mail password.
            certificado.SenhaCertificado = certificado.SenhaCertificado.EncryptString();

            var agora = DateTime.Now;
            var certificadoDoBanco = _todosOsCertificado.ObterPor(certificado.Codigo);
            // Creation fields come from the stored row when one exists, so an update moves only
            // the change fields. Both use the local clock.
            certificado.DataCriacao = certificadoDoBanco?.DataCriacao ?? agora;
            certificado.UsuarioCriacao = certificadoDoBanco != null ? certificadoDoBanco.UsuarioCriacao : _usuarioConectado.UserName;
            certificado.DataAlteracao = agora;
            certificado.UsuarioAlteracao = _usuarioConectado.UserName;

            // Insert or update is chosen by whether a row with this Codigo exists, not by Codigo
            // being 0.
            if (certificadoDoBanco == null)
                _todosOsCertificado.Incluir(certificado);
            else
                _todosOsCertificado.Atualizar(certificado);
        }

        public void RemoverCertificado(Certificado certificado) =>
            _servicoCertificado.RemoverPor(new List<Certificado> { certificado });

        /// <summary>
        /// In the cloud the NFe module is seen by its table in the company database; on premises by
        /// its own database.
        /// </summary>
        public bool AhNFeEstaInstalada() =>
            _empresaDoSapConectada.AmbienteCloud
                ? _servicoDeConfiguracoesDoSap.ExisteATabelaNoBancoDeDados(_empresaDoSapConectada.CompanyDb, "Process")
                : _servicoDeConfiguracoesDoSap.ExisteOBancoDeDados("DBInvOne");

        /// <summary>
        /// Same cloud or on-premises test as AhNFeEstaInstalada, with the "Doc" table and the
        /// "SBO_TaxOne" database.
        /// </summary>
        public bool AhNFSeEstaInstalada() =>
            _empresaDoSapConectada.AmbienteCloud
                ? _servicoDeConfiguracoesDoSap.ExisteATabelaNoBancoDeDados(_empresaDoSapConectada.CompanyDb, "Doc")
                : _servicoDeConfiguracoesDoSap.ExisteOBancoDeDados("SBO_TaxOne");

        /// <summary>
        /// Inserts a company for each branch of the connected database that has none yet; a code
        /// already in use there is replaced by the next free one. An imported company looks one day
        /// back for documents.
        /// </summary>
        public void Importar(List<EmpresaLocal> empresas)
        {
            // An empty input returns before any read.
            if (!empresas.Any())
                return;

            // Only companies of the connected database count when checking branches and codes.
            var empresasDoBanco = ObterPor(_empresaDoSapConectada.CompanyDb);
            var filiaisDoBanco = empresasDoBanco.Select(e => e.CodigoDaFilial).ToList();
            var codigosEmUso = empresasDoBanco.Select(e => e.Codigo).ToList();

            // Only branches stored before this call are compared. Two input companies of the same
            // new branch are both inserted.
            var paraIncluir = empresas.Where(e => !filiaisDoBanco.Contains(e.CodigoDaFilial)).ToList();
            foreach (var empresa in paraIncluir)
            {
                // With codes in use {1,2,5}, an incoming code 2 becomes 6, and 6 is then added, so
                // the next clash becomes 7. Max is reached only when the list holds the code, so
                // it is never empty there.
                if (codigosEmUso.Contains(empresa.Codigo))
                    empresa.Codigo = codigosEmUso.Max() + 1;

                codigosEmUso.Add(empresa.Codigo);
                // Overwrites whatever DiaBuscaDocumento the input had.
                empresa.DiaBuscaDocumento = 1;
            }

            if (paraIncluir.Any())
                _todasAsEmpresaLocal.Incluir(paraIncluir);
        }

        public void AtualizarTokenApiWhatsApp(EmpresaLocal empresaLocal) =>
            _todasAsEmpresaLocal.AtualizarTokenApiWhatsApp(empresaLocal);

        /// <summary>
        /// Points every company at the connected company database.
        /// </summary>
        public void AtualizarBancoDeDadosCCC(List<EmpresaLocal> empresasLocal)
        {
            empresasLocal.ForEach(e => e.BancoDeDados = _empresaDoSapConectada.CompanyDb);
            _todasAsEmpresaLocal.Atualizar(empresasLocal);
        }

        public void AtualizarTokenApiEmail(EmpresaLocal empresaLocal) =>
            _todasAsEmpresaLocal.AtualizarTokenApiEmail(empresaLocal);

        /// <summary>
        /// Diffs public properties with PropriedadePublicaDiferente. Each entry gets the company
        /// code as Objeto, and a field X of class Y becomes "Y =&gt; X".
        /// </summary>
        private static List<LogCadastro> ObterLogDeAlteracao(EmpresaLocal empresaLocal, EmpresaLocal empresaDoBanco)
        {
            var log = empresaLocal.PropriedadePublicaDiferente(empresaDoBanco);
            log.ForEach(f =>
            {
                f.Objeto = empresaLocal.Codigo.ToString();
                f.Campo = $"{f.Classe} => {f.Campo}";
            });
            return log;
        }

        private void SalvarLog(List<LogCadastro> log)
        {
            // An empty log returns before the repository is touched.
            if (!log.Any())
                return;

            // Each row is tagged with the add-on database name before it is inserted.
            log.ForEach(f => f.Ambiente = _bancoDeDadosAddon.BancoDeDados);
            _servicoLogCadastro.Incluir(log);
        }

        private static List<EmpresaLocal> DescriptografarSenhaDoEmail(List<EmpresaLocal> empresas)
        {
            // A null list passes through as null. Otherwise each company is changed in place and
            // the same list is returned.
            empresas?.ForEach(DescriptografarSenhaDoEmail);
            return empresas;
        }

        private static void DescriptografarSenhaDoEmail(EmpresaLocal empresa) =>
            empresa.EmailSenha = CryptoHelper.DecryptStringAndNotError(empresa.EmailSenha);
    }
}
