/*
 * Holds the data of one checking account and its payments, and drives both directions of the bank
 * file exchange: generating a remittance file and reading a return file. Both paths look up the
 * ILayoutDePagamento whose CodigoDoLayout equals LayoutDePagamento, ask a singleton factory for
 * the matching handler, point that handler's ContaCorrente back at this instance, and delegate to
 * it. Reading merges only the account number, the payments and Sacado from the parsed result into
 * this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento
{
    public class ContaCorrente
    {
        /// <summary>
        /// The child objects and the payment list start non-null, so callers can fill them in
        /// without null checks.
        /// </summary>
        public ContaCorrente()
        {
            this.NumeroDaConta = new IdentificacaoDaContaCorrente();
            this.Sacado = new EntidadeBancaria();
            this.ListaDePagamentos = new List<TransacaoDePagamento>();
        }

        /// <summary>
        /// This must match the CodigoDoLayout of a discovered layout. Otherwise FirstOrDefault
        /// yields null and that null is passed on to the factory.
        /// </summary>
        public string LayoutDePagamento { get; set; }
        public EntidadeBancaria Sacado { get; set; }
        public IdentificacaoDaContaCorrente NumeroDaConta { get; set; }
        public string Controle { get; set; }
        public string NumeroDoConvenio { get; set; }
        public string ParametroTransmissao { get; set; }
        public int NumeroDaRemessa { get; set; }
        public int SequencialDiarioDaRemessa { get; set; }
        public List<TransacaoDePagamento> ListaDePagamentos { get; set; }
        public int NumeroDoRetorno { get; set; }
        public int NumeroDaListaDeDebito { get; set; }
        public EnumTiposDeContaGenerico TipoDeConta { get; set; }
        public int CodigoDeOrigemDoArquivo { get; set; }
        public DateTime DataEHoraDaRemessa { get; set; }
        public DateTime DataEHoraDoRetorno { get; set; }
        public EnumTiposDeProcessamentoGenerico TipoDeProcessamento { get; set; }
        public string CodigoDoBanco { get; set; }
        public string NomeDoBanco { get; set; }

        public void GereArquivoDeRemessaParaPagamento(string nomeELocalDoArquivo)
        {
            var geradorDeArquivoDeRemessa = this.ObtenhaGeradorDeArquivoDeRemessa();
            geradorDeArquivoDeRemessa.GereArquivo(nomeELocalDoArquivo);
        }

        public void LeiaArquivoDeRetornoDePagamento(string nomeELocalDoArquivo)
        {
            var leitorDeRetorno = this.ObtenhaLeitorDeArquivoDeArquivoDeRetorno();
            var retorno = leitorDeRetorno.LeiaArquivoDeRetorno(nomeELocalDoArquivo);
            // Only these three members are copied from the parsed result. Every other property,
            // such as NumeroDoRetorno or DataEHoraDoRetorno, keeps its current value.
            this.NumeroDaConta = retorno.NumeroDaConta;
            this.ListaDePagamentos = retorno.ListaDePagamentos;
            this.Sacado = retorno.Sacado;
        }

        private BaseGeradorDeArquivoDeRemessa ObtenhaGeradorDeArquivoDeRemessa()
        {
            var fabricaDeGeradores = ArquivosDeRemessa.ObtenhaInstancia();

            // LayoutsDePagamento scans the assemblies and creates instances on every call, so each
            // file operation repeats that discovery.
            var layoutsDePagamento = new LayoutsDePagamento();

            var layoutDeclarado = layoutsDePagamento.ObterTodosOsLayouts()
                .FirstOrDefault(x => x.CodigoDoLayout == this.LayoutDePagamento);

            var geradorDeArquivoDeRemessa = fabricaDeGeradores.CrieManipuladorDeArquivo(layoutDeclarado);
            // The generator works on this same instance, not on a copy, so it sees every change
            // made to this object.
            geradorDeArquivoDeRemessa.ContaCorrente = this;
            return geradorDeArquivoDeRemessa;
        }

        private BaseLeitorDeArquivosDeRetorno ObtenhaLeitorDeArquivoDeArquivoDeRetorno()
        {
            var fabrica = FabricaDeLeitoresDeArquivosDeRetorno.ObtenhaInstancia();

            var layoutsDePagamento = new LayoutsDePagamento();

            var layoutDeclarado = layoutsDePagamento.ObterTodosOsLayouts()
                .FirstOrDefault(x => x.CodigoDoLayout == this.LayoutDePagamento);

            var leitorDeRetorno = fabrica.CrieManipuladorDeArquivo(layoutDeclarado);
            leitorDeRetorno.ContaCorrente = this;
            return leitorDeRetorno;
        }
    }
}
