/*
 * Fills the readable description fields of one collection return occurrence from its numeric
 * codes. Modality, document type and bill status are looked up in enum lists from
 * _todosOsEnumeradores, the situation in _todasAsBoletoDeCobrancaSituacao, and the company in the
 * _empresasLocal collection. Each description takes the form "code - text".
 */
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public partial class ServicoDeRetornoDeCobranca : IServicoDeRetornoDeCobranca
    {
        #region [ Implementação do IServicoDeRetornoDeCobranca ]

        private void PreencherDescricoes(RetornoCobrancaOcorrencia ocorrencia)
        {

            // The lookup lists are fetched again on every call, once per occurrence.
            var modalidades = _todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>();
            var tiposDeBoleto = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
            var statusBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
            var situacoes = _todasAsBoletoDeCobrancaSituacao.ObterTodos();

            // Enum IDs are compared only after conversion with To<int>, and FirstOrDefault returns
            // null when no entry matches the occurrence's code.
            var modalidade = modalidades.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.ModalidadeId);
            var modalidadeAnterior = modalidades.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.ModalidadeAnterior);
            var tipoDeBoleto = tiposDeBoleto.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.TipoDeDocumento);
            var status = statusBoleto.FirstOrDefault(x => x.ID.To<int>() == ocorrencia.Status);
            var situacao = situacoes.FirstOrDefault(x => x.Id == ocorrencia.Situacao);
            // The company is matched on CodigoDaFilial against the occurrence's EmpresaId.
            var empresa = _empresasLocal.FirstOrDefault(x => x.CodigoDaFilial == ocorrencia.EmpresaId);


            // Both modality fields are set even when no match is found; a null match leaves each
            // interpolated part empty, giving just " - ".
            ocorrencia.ModalidadeDescricao = $"{modalidade?.ID.To<int>()} - {modalidade?.Description}";
            ocorrencia.ModalidadeAnteriorDescricao = $"{modalidadeAnterior?.ID.To<int>()} - {modalidadeAnterior?.Description}";

            // Unlike the modality fields, the remaining descriptions are assigned only when a
            // match exists, so an unmatched code leaves the field as it was.
            if(tipoDeBoleto != null)
                ocorrencia.TipoDeDocumentoDescricao = $"{tipoDeBoleto.ID.To<int>()} - {tipoDeBoleto.Description}";

            if (status != null)
                ocorrencia.StatusDescricao = $"{status.ID.To<int>()} - {status.Description}";

            if (situacao != null)
                ocorrencia.SituacaoDescricao = $"{situacao.Id} - {situacao.Descricao}";

            if(empresa != null)
                ocorrencia.EmpresaDescricao = $"{empresa.CodigoDaFilial} - {empresa.NomeDaEmpresa}";
        }

        #endregion

    }
}
