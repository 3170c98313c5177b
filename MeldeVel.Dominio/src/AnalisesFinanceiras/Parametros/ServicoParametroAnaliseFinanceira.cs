/*
 * Reads and saves the one financial-analysis parameter record and prepares the SAP user table and
 * partner field that financial categories rely on. Salvar looks up the stored record first and
 * chooses insert or update from that, copying the stored key and, if unset, the creation date onto
 * the caller's object, which is therefore changed. The setup method checks before each creation,
 * table first, then field.
 */
using System;
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;

namespace MeldeVel.Dominio.AnalisesFinanceiras.Parametros
{
    /// <summary>
    /// The single parameter record: Salvar inserts it the first time and updates it afterwards.
    /// CriarTabelasECamposDeUsuario creates the category table and the partner's category field
    /// when they are missing, so it can be run again safely.
    /// </summary>
    public class ServicoParametroAnaliseFinanceira : IServicoParametroAnaliseFinanceira
    {
        private readonly ITodosOsParametroAnaliseFinanceira _todosOsParametroAnaliseFinanceira;
        private readonly ITodosOsCamposDeUsuariosDoSap _todosOsCamposDeUsuariosDoSap;
        private readonly IEmpresaLogada _empresaLogada;

        public ServicoParametroAnaliseFinanceira(
            ITodosOsParametroAnaliseFinanceira todosOsParametroAnaliseFinanceira,
            ITodosOsCamposDeUsuariosDoSap todosOsCamposDeUsuariosDoSap,
            IEmpresaLogada empresaLogada)
        {
            _todosOsParametroAnaliseFinanceira = todosOsParametroAnaliseFinanceira;
            _todosOsCamposDeUsuariosDoSap = todosOsCamposDeUsuariosDoSap;
            _empresaLogada = empresaLogada;
        }

        public ParametroAnaliseFinanceira Obter()
        {
            return _todosOsParametroAnaliseFinanceira.Obter();
        }

        public void Salvar(ParametroAnaliseFinanceira parametroDeAnalise)
        {
            // A null parameter throws before any read, so nothing is stored.
            if (parametroDeAnalise == null) throw new ArgumentNullException(nameof(parametroDeAnalise));

            var existente = _todosOsParametroAnaliseFinanceira.Obter();
            if (existente == null)
            {
                // On first save an unset creation date becomes the current local time; a date the
                // caller set is kept.
                if (parametroDeAnalise.DataCriacao == default) parametroDeAnalise.DataCriacao = DateTime.Now;
                _todosOsParametroAnaliseFinanceira.Incluir(parametroDeAnalise);
                return;
            }

            // There is one record only: the one stored keeps its key and creation date.
            parametroDeAnalise.Codigo = existente.Codigo;
            // Example: with a record already stored and a caller object with no date, the object
            // is updated with the stored key and stored date; a date supplied by the caller
            // replaces the stored one.
            if (parametroDeAnalise.DataCriacao == default) parametroDeAnalise.DataCriacao = existente.DataCriacao;
            _todosOsParametroAnaliseFinanceira.Atualizar(parametroDeAnalise);
        }

        public void CriarTabelasECamposDeUsuario()
        {
            // The table is created first so the table named in LinkedTo already exists when the
            // partner field is added.
            if (!_todosOsCamposDeUsuariosDoSap.ExisteTabelaDeUsuario(TabelaDeCategoriaFinanceira.NomeDaTabela))
                _todosOsCamposDeUsuariosDoSap.CriarTabelaUsuario(TabelaDeCategoriaFinanceira.NomeDaTabela, TabelaDeCategoriaFinanceira.DescricaoDaTabela);

            // If the field already exists, the method stops here, even if its definition differs
            // from the one below.
            if (_todosOsCamposDeUsuariosDoSap.ExisteCampo(_empresaLogada, TabelaDeCategoriaFinanceira.TabelaDoParceiro, TabelaDeCategoriaFinanceira.CampoDoParceiro))
                return;

            _todosOsCamposDeUsuariosDoSap.Incluir(null, new CampoDeUsuarioDoSap
            {
                TableID = TabelaDeCategoriaFinanceira.TabelaDoParceiro,
                AliasID = TabelaDeCategoriaFinanceira.CampoDoParceiro,
                Descr = TabelaDeCategoriaFinanceira.DescricaoDoCampoDoParceiro,
                EditSize = TabelaDeCategoriaFinanceira.TamanhoDoCampoDoParceiro,
                Type = TiposDeCamposDoSap.db_Alpha,
                SubType = SubTiposDeCamposDoSap.st_None,
                LinkedTo = TabelaDeCategoriaFinanceira.NomeDaTabela
            });
        }
    }
}
