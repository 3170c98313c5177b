using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;

namespace MeldeVel.Dominio.ParametroGerais.Certificados
{
    /// <summary>
    /// Keeps certificates. With preencherCombos the branch description of each certificate is filled
    /// in as well; one certificate read by its code also brings its file, for the bank APIs.
    /// </summary>
    public class ServicoCertificado : IServicoCertificado
    {
        private readonly ITodosOsCertificado _todosOsCertificado;
        private readonly ITodosOsDeArquivosCobranca _todosOsDeArquivosCobranca;
        private readonly ITodasAsFiliais _todasAsFiliais;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IValidator<Certificado> _validador;

        public ServicoCertificado(ITodosOsCertificado todosOsCertificado, ITodosOsDeArquivosCobranca todosOsDeArquivosCobranca,
            ITodasAsFiliais todasAsFiliais, IUsuarioConectado usuarioConectado, IValidator<Certificado> validador)
        {
            _todosOsCertificado = todosOsCertificado;
            _todosOsDeArquivosCobranca = todosOsDeArquivosCobranca;
            _todasAsFiliais = todasAsFiliais;
            _usuarioConectado = usuarioConectado;
            _validador = validador;
        }

        /// <summary>
        /// A new certificate takes the code after the last one stored; its file is stored with it, for
        /// the certificate to be loaded later.
        /// </summary>
        public void Salvar(Certificado certificado)
        {
            _validador.ValidateAndThrow(certificado);

            if (certificado.Arquivo != null)
                certificado.ArquivoId = _todosOsDeArquivosCobranca.Incluir(certificado.Arquivo);

            var agora = DateTime.Now;
            certificado.Codigo = (_todosOsCertificado.ObterUltimo()?.Codigo ?? 0) + 1;
            certificado.DataCriacao = agora;
            certificado.UsuarioCriacao = _usuarioConectado.UserName;
            certificado.DataAlteracao = agora;
            certificado.UsuarioAlteracao = _usuarioConectado.UserName;

            _todosOsCertificado.Incluir(certificado);
        }

        public void Atualizar(List<Certificado> certificados)
        {
            var agora = DateTime.Now;
            foreach (var certificado in certificados)
            {
                _validador.ValidateAndThrow(certificado);
                certificado.DataAlteracao = agora;
                certificado.UsuarioAlteracao = _usuarioConectado.UserName;
            }

            _todosOsCertificado.Atualizar(certificados);
        }

        /// <summary>
        /// Removes the certificates and then their stored files.
        /// </summary>
        public void RemoverPor(List<Certificado> certificados)
        {
            _todosOsCertificado.Remover(certificados);
            _todosOsDeArquivosCobranca.Remover(certificados.Where(c => c.ArquivoId > 0).Select(c => c.ArquivoId).ToList());
        }

        public List<Certificado> ObterTodos(bool preencherCombos = false)
        {
            var certificados = _todosOsCertificado.ObterTodos();
            if (preencherCombos) PreencherCombos(certificados);
            return certificados;
        }

        public Certificado ObterPor(int codigo)
        {
            var certificado = _todosOsCertificado.ObterPor(codigo);
            if (certificado != null) PreencherCombos(new List<Certificado> { certificado }, true);
            return certificado;
        }

        public List<Certificado> ObterTodosPor(int codigoFilial, bool preencherCombos = false)
        {
            var certificados = _todosOsCertificado.ObterTodosPor(codigoFilial);
            if (preencherCombos) PreencherCombos(certificados);
            return certificados;
        }

        public object CarregarX509Certificado(Certificado certificado)
        {
            return _todosOsCertificado.CarregarX509Certificado(certificado);
        }

        /// <summary>
        /// The branch shows as "code - name"; a certificate of no branch (code 0) has none. The file
        /// stays out of the lists (the web API answers them; it exports a file by its ArquivoId).
        /// </summary>
        private void PreencherCombos(List<Certificado> certificados, bool comArquivo = false)
        {
            if (certificados == null || !certificados.Any()) return;

            var arquivos = comArquivo ? _todosOsDeArquivosCobranca.ObterTodosPor(certificados.Select(c => c.ArquivoId).Distinct().ToList()) ?? new List<ArquivoCobranca>() : new List<ArquivoCobranca>();
            var filiais = _todasAsFiliais.ObterPor(certificados.Select(c => c.FilialCodigo).Distinct().ToList()) ?? new List<Filial>();

            foreach (var certificado in certificados)
            {
                certificado.Arquivo = arquivos.FirstOrDefault(a => a.Codigo == certificado.ArquivoId);
                var filial = filiais.FirstOrDefault(f => f.Codigo == certificado.FilialCodigo);
                certificado.Filial = filial != null ? $"{filial.Codigo} - {filial.NomeDaFilial}" : null;
            }
        }
    }
}
