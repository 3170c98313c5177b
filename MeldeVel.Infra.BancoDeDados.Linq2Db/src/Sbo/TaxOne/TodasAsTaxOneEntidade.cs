/*
 * Reads TaxOne entity rows (company records keyed by an identity ID) through the LinqToDB-based
 * repository base, mapping the domain type onto the "Entidade" table by fluent configuration. Its
 * one query, ObterPor, picks which database to read from the environment type, then returns the
 * entities whose CompanyDb matches the requested company database.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne
{
    public class TodasAsTaxOneEntidade : Repositorio<TaxOneEntidade>, ITodasAsTaxOneEntidade
    {
        private readonly ITipoDeAmbiente _tipoDeAmbiente;
        /// <summary>
        /// Holds the database name handed to the base query; unlike the other fields it is not
        /// readonly, because ObterPor reassigns it.
        /// </summary>
        private string _bancoDeDadosTaxOne = "SBO_TaxOne";

        public TodasAsTaxOneEntidade(IControleDeTransacao controleDeTransacao, ITipoDeAmbiente tipoDeAmbiente, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _tipoDeAmbiente = tipoDeAmbiente;
        }

        /// <summary>
        /// Maps each property to its column; Codigo is the identity primary key, and the EmpresaDb
        /// column is the one ObterPor filters on.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            fluentMappingBuilder.Entity<TaxOneEntidade>()
                .HasTableName("Entidade")
                .Property(p => p.Codigo).HasColumnName("ID").IsPrimaryKey().IsIdentity()
                .Property(p => p.RazaoSocial).HasColumnName("RazaoSocial")
                .Property(p => p.NomeFantasia).HasColumnName("NomeFantasia")
                .Property(p => p.Cnpj).HasColumnName("CNPJ")
                .Property(p => p.InscricaoEstadual).HasColumnName("IE")
                .Property(p => p.InscricaoMunicipal).HasColumnName("IM")
                .Property(p => p.EmpresaDb).HasColumnName("CompanyDb")
                .Property(p => p.Matriz).HasColumnName("MatrizConsolidadora")
                .Property(p => p.Projeto).HasColumnName("PrjCode");
        }

        public List<TaxOneEntidade> ObterPor(string empresaDb)
        {
            // In cloud environments the company database name replaces the field's value and stays
            // in it for later calls; otherwise the field keeps its current value.
            _bancoDeDadosTaxOne = _tipoDeAmbiente.AmbienteCloud ? empresaDb : _bancoDeDadosTaxOne;

            // The same company name serves twice: as the database to query in cloud mode and as
            // the CompanyDb filter value.
            return ObterPor(_bancoDeDadosTaxOne, s => s.EmpresaDb == empresaDb);
        }
    }
}
