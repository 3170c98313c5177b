/*
 * Manages each company's renegotiation parameters. Saving validates first, keeps one parameter set
 * per company, and stores, replaces or removes the logo file along the way. Reads return the
 * parameters with the logo, the report layout and the company description loaded as requested. It
 * also builds a journal observation by replacing {Field} placeholders in a template with a
 * renegotiation's values, and it lists the report layouts.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros
{
    public class ServicoDeRenegociacaoParametro : IServicoDeRenegociacaoParametro
    {
        private readonly IValidator<RenegociacaoParametro> _validadorRenegociacaoParametro;
        private readonly ITodasAsRenegociacaoParametro _todasAsRenegociacaoParametro;
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IServicoDeArquivoCobranca _servicoDeArquivoCobranca;
        private readonly ITodasAsRenegociacaoLayoutRelatorio _todasAsRenegociacaoLayoutReletorio;
        private readonly ITodasAsEmpresaLocal _todasAsEmpresaLocal;

        /// <summary>
        /// Zero marks an unsaved parameter and an absent logo or layout id.
        /// </summary>
        private const int ValorZero = 0;

        public ServicoDeRenegociacaoParametro(IValidator<RenegociacaoParametro> validadorRenegociacaoParametro,
            ITodasAsRenegociacaoParametro todasAsRenegociacaoParametro,
            IDataDoServidor dataDoServidor,
            IServicoDeArquivoCobranca servicoDeArquivoCobranca,
            ITodasAsRenegociacaoLayoutRelatorio todasAsRenegociacaoLayoutReletorio,
            ITodasAsEmpresaLocal todasAsEmpresaLocal)
        {
            _validadorRenegociacaoParametro = validadorRenegociacaoParametro;
            _todasAsRenegociacaoParametro = todasAsRenegociacaoParametro;
            _dataDoServidor = dataDoServidor;
            _servicoDeArquivoCobranca = servicoDeArquivoCobranca;
            _todasAsRenegociacaoLayoutReletorio = todasAsRenegociacaoLayoutReletorio;
            _todasAsEmpresaLocal = todasAsEmpresaLocal;
        }


        public void Salvar(RenegociacaoParametro renegociacaoParametro)
        {
            // An invalid parameter throws here, before any field is changed or any file or record
            // is written.
            _validadorRenegociacaoParametro.ValidateAndThrow(renegociacaoParametro);
            // Read before the logo is saved; it is used only to refuse a new parameter set for a
            // company that already has one.
            var parametroPersistido = _todasAsRenegociacaoParametro.ObterPor(renegociacaoParametro.EmpresaId);

            // Text of 450 characters or more keeps its first 449: 500 characters become 449, while
            // 449 stay unchanged.
            if (renegociacaoParametro.ObservacaoDoDiario != null &&
                !(renegociacaoParametro.ObservacaoDoDiario.Length < 450))
                renegociacaoParametro.ObservacaoDoDiario = renegociacaoParametro.ObservacaoDoDiario.Substring(0, 449);

            // The logo is handled before the insert or update so the record carries the resulting
            // LogoId and size.
            SalvarLogoCasoNecessario(renegociacaoParametro);

            // Only an insert checks for an existing set; an update does not check the company
            // again.
            if (renegociacaoParametro.Codigo == ValorZero)
            {
                if (parametroPersistido != null)
                    throw new Exception("Parâmetros para empresa já configurado!");

                renegociacaoParametro.DataCadastro = _dataDoServidor.DataAgora();
                // The key returned by Adicionar is written back, so the caller's object holds it
                // after the call.
                renegociacaoParametro.Codigo = _todasAsRenegociacaoParametro.Adicionar(renegociacaoParametro);
            }
            else
            {
                _todasAsRenegociacaoParametro.Atualizar(renegociacaoParametro);
            }
        }

        private void SalvarLogoCasoNecessario(RenegociacaoParametro renegociacaoParametro)
        {
            // An empty path with a stored logo means the logo was cleared: the file is removed and
            // its id and size are reset. A null path, or an empty one with no logo, falls to the
            // else branch and returns without changes.
            if (string.Empty.Equals(renegociacaoParametro.DiretorioENomeLogo) && renegociacaoParametro.LogoId > ValorZero)
            {
                _servicoDeArquivoCobranca.Remover(renegociacaoParametro.LogoId);
                renegociacaoParametro.LogoId = ValorZero;
                renegociacaoParametro.LogoAltura = ValorZero;
                renegociacaoParametro.LogoLargura = ValorZero;
            }
            else
            {
                if(string.IsNullOrEmpty(renegociacaoParametro.DiretorioENomeLogo))
                    return;

                // The file at the path is read, given the current LogoId (zero when there is none)
                // as its code, and the id returned by Salvar is kept.
                var arquivoParaSalvar = _servicoDeArquivoCobranca.LerArquivo(renegociacaoParametro.DiretorioENomeLogo);
                arquivoParaSalvar.Codigo = renegociacaoParametro.LogoId;
                renegociacaoParametro.LogoId = _servicoDeArquivoCobranca.Salvar(arquivoParaSalvar);
            }
        }

        /// <summary>
        /// Loads the logo only when LogoId is above zero; unlike ObterPor, it does not load the
        /// report layout.
        /// </summary>
        public RenegociacaoParametro Obter(int codigo)
        {
            var parametro = _todasAsRenegociacaoParametro.Obter(codigo);

            if (parametro != null && parametro.LogoId > ValorZero)
                parametro.LogoEmpresa = _servicoDeArquivoCobranca.ObterPor(parametro.LogoId);

            return parametro;
        }

        /// <summary>
        /// Returns null when the company has no parameters; the combo step then skips the null
        /// entry.
        /// </summary>
        public RenegociacaoParametro ObterPor(int empresaId, bool preencherCombos = false)
        {
            var parametro = _todasAsRenegociacaoParametro.ObterPor(empresaId);

            if (parametro != null && parametro.LogoId > ValorZero)
                parametro.LogoEmpresa = _servicoDeArquivoCobranca.ObterPor(parametro.LogoId);

            if (parametro != null && parametro.LayoutReletorioId > ValorZero)
                parametro.LayoutRelatorio = _todasAsRenegociacaoLayoutReletorio.ObterPor(parametro.LayoutReletorioId);

            // Wrapped in a one-item list so the shared combo fill can be reused.
            PreencherCombos(preencherCombos, new List<RenegociacaoParametro> { parametro });

            return parametro;
        }

        public List<RenegociacaoParametro> ObterTodos(bool preencherCombos = false)
        {
            List<RenegociacaoParametro> parametros = _todasAsRenegociacaoParametro.ObterTodos();
            PreencherCombos(preencherCombos, parametros);

            return parametros;
        }

        /// <summary>
        /// Does nothing unless asked, or when the list is empty. Otherwise it loads all companies
        /// once and sets each description to "code - name"; a company that is not found gives " -
        /// ".
        /// </summary>
        private void PreencherCombos(bool preencherCombos, List<RenegociacaoParametro> parametros)
        {
            if (!preencherCombos)
                return;

            if (!parametros.Any())
                return;

            List<EmpresaLocal> empresas = _todasAsEmpresaLocal.ObterTodas();

            parametros.ForEach(p =>
            {
                if (p == null) return;
                var empresa = empresas.FirstOrDefault(x => x.Codigo == p.EmpresaId);
                p.EmpresaDescricao = $"{empresa?.Codigo} - {empresa?.NomeDaEmpresa}";
            });
        }

        /// <summary>
        /// With comLogoDaEmpresa, the logo is fetched for each parameter by its LogoId.
        /// </summary>
        public List<RenegociacaoParametro> ObterTodosPor(List<int> empresaIds, bool comLogoDaEmpresa = false)
        {
            var parametros = _todasAsRenegociacaoParametro.ObterTodosPor(empresaIds);

            if (comLogoDaEmpresa)
                parametros.ForEach(p => p.LogoEmpresa = _servicoDeArquivoCobranca.ObterPor(p.LogoId));

            return parametros;
        }

        /// <summary>
        /// The keys are the placeholder names that ObterObservacaoDiario looks for as {Key}; the
        /// values are passed raw.
        /// </summary>
        public Dictionary<string, object> ObterCamposParaObservacaoNoDiario(Renegociacao renegociacao)
        {
            return new Dictionary<string, object>
            {
                {"CodigoParceiro", renegociacao.CodigoParceiro},
                {"NomeParceiro", renegociacao.NomeParceiro},
                {"Codigo", renegociacao.Codigo},
                {"Data", renegociacao.Data},
                {"FilialId", renegociacao.FilialId},
            };
        }

        public string ObterObservacaoDiario(Renegociacao renegociacao, string template)
        {
            // Trimmed first; a null template throws here.
            var observacao = template.Trim();

            var camposParaObservacao = ObterCamposParaObservacaoNoDiario(renegociacao);

            foreach (var campo in camposParaObservacao)
            {
                // Replaces the 0 in "{0}" with the key, so "Codigo" becomes "{Codigo}". Each
                // occurrence of it is then replaced by the formatted value, and a null value
                // becomes an empty string.
                var campoComValor = @"{0}".Replace("0", campo.Key ?? "");
                observacao = observacao.Replace(campoComValor ?? "", ObterValor(campo.Value) ?? "");
            }

            // The length is measured after trimming, but the untrimmed text is cut. A result of 50
            // characters or more keeps its first 49.
            if (observacao?.Trim().Length >= 50)
                observacao = observacao.Substring(0, 49);

            return observacao;
        }

        public void RemoverPor(int codigo)
        {
            _todasAsRenegociacaoParametro.RemoverPor(codigo);
        }

        /// <summary>
        /// Null stays null. A DateTime is written as dd/MM/yyyy, and any other value uses its
        /// ToString.
        /// </summary>
        private string ObterValor(object campoValor)
        {
            if (campoValor == null)
                return null;

            var tipoCampo = campoValor.GetType();

            if (tipoCampo == typeof(DateTime))
                return ((DateTime)campoValor).ConverteDataParaString("dd/MM/yyyy");

            return campoValor.ToString();
        }

        public List<RenegociacaoLayoutRelatorio> ObterTodosOsLayoutRelatorio()
        {
            return _todasAsRenegociacaoLayoutReletorio.ObterTodas();
        }

        public RenegociacaoLayoutRelatorio ObterLayoutRelatorioPor(int layoutCodigo)
        {
            return _todasAsRenegociacaoLayoutReletorio.ObterPor(layoutCodigo);
        }
    }
}
