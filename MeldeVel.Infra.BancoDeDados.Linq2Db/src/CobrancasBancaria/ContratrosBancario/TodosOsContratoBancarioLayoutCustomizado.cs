/*
 * Reads custom HTML slip layouts from the add-on database. The front and back pages live there as
 * byte columns but appear on the entity as MemoryStream. The conversion is registered in
 * DefinirExtrutura, the mapping hook the Repositorio base lets each repository override, so the
 * read methods get streams built from the stored bytes.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.IO;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario
{
    /// <summary>
    /// The custom HTML slip layouts (IV_IB_ContractBankLayoutCustom), in the add-on database; the
    /// front and back pages are stored as bytes. They are read only here.
    /// </summary>
    public class TodosOsContratoBancarioLayoutCustomizado : Repositorio<ContratoBancarioLayoutCustomizado>, ITodosOsContratoBancarioLayoutCustomizado
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioLayoutCustomizado(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            // Writing uses MemoryStream.ToArray, which copies the whole stream whatever its
            // Position. Reading wraps the stored bytes in a new MemoryStream that starts at
            // position 0; it can be read and overwritten but cannot grow.
            fluentMappingBuilder.Entity<ContratoBancarioLayoutCustomizado>()
                .Property(l => l.HtmlFrente).HasConversion(html => html.ToArray(), bytes => new MemoryStream(bytes))
                .Property(l => l.HtmlVerso).HasConversion(html => html.ToArray(), bytes => new MemoryStream(bytes));
        }

        public ContratoBancarioLayoutCustomizado ObterPor(int id)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.Id == id);
        }

        /// <summary>
        /// Matches NameDoLayout exactly and gives a single layout by its name.
        /// </summary>
        public ContratoBancarioLayoutCustomizado ObterPor(string nome)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.NameDoLayout == nome);
        }

        public List<ContratoBancarioLayoutCustomizado> ObterTodos()
        {
            return ObterTodos(_bancoDeDadosAddon.BancoDeDados);
        }

        public void Atualizar()
        {
            throw new NotImplementedException();
        }
    }
}
