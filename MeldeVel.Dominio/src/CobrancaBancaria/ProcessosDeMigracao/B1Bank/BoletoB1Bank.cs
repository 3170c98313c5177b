/*
 * Holds a boleto as read from B1Bank during migration, with one flag string per lifecycle stage,
 * its installments and its portfolio contract. StatusEnum folds the flags into one status. It
 * tests fixed rules from top to bottom, and the first rule that matches wins. ParcelasAgrupadas
 * reads the Agrupado flag the same way.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank
{
    public class BoletoB1Bank 
    {
        public BoletoB1Bank()
        {
            Parcelas = new List<BoletoParcelaB1Bank>();
        }

        public int Codigo { get; set; }
        public string Gerado { get; set; }
        public string Enviado { get; set; }
        public string Confirmado { get; set; }
        public string Liquidado { get; set; }
        public string Rejeitado { get; set; }
        public string Cancelado { get; set; }
        public string BaixaManual { get; set; }
        public string LiquidacaoCartorio { get; set; }
        public string Descontado { get; set; }
        public string NossoNumero { get; set; }
        public string NumeroControle { get; set; }
        public string TipoDocumento { get; set; }
        public int DocumentoId { get; set; }
        public string SerialNf { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
        public string CodCarteira { get; set; }
        public int FilialId { get; set; }
        public System.DateTime DataVencimento { get; set; }
        public System.DateTime DataLancamento { get; set; }
        public int ParcelaId { get; set; }
        public decimal ValorParcela { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal ValorDocumento { get; set; }
        public string LinhaDigitavel { get; set; }
        public string Observacao { get; set; }
        public int ContaReceberId { get; set; }
        public string ParcelaAgrupada { get; set; }
        public System.DateTime DataGeracao { get; set; }
        public string NumeroNfse { get; set; }
        public string EspecieCod { get; set; }
        public string Especie { get; set; }
        public decimal ImpostoRetido { get; set; }


        /// <summary>
        /// Each flag is compared with the string SimNaoClasse gives for Sim or Nao. A null or
        /// unknown value fails every "== Sim" and "== Nao" test but passes every "!= Sim" test. For
        /// example, with Gerado, Enviado, Confirmado and Descontado Sim and the rest Nao, rules one
        /// to four fail and the Descontado rule matches.
        /// </summary>
        public StatusDeBoletoEnum StatusEnum
        {
            get
            {
                // This status means generated but not yet sent. Rejeitado is not checked here.
                if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Enviado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Confirmado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Liquidado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && BaixaManual == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && LiquidacaoCartorio == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Cancelado != SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))
                    return StatusDeBoletoEnum.Gerado;
                else if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Enviado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Confirmado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Liquidado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && BaixaManual == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && LiquidacaoCartorio == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Rejeitado != SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Cancelado != SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))  
                    return StatusDeBoletoEnum.Remessa;
                else if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Confirmado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Liquidado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && BaixaManual == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && LiquidacaoCartorio == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && Descontado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao))
                    return StatusDeBoletoEnum.Confirmado;
                else if (Liquidado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) || BaixaManual == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))
                    return StatusDeBoletoEnum.Liquidado;
                else if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Enviado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Confirmado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Descontado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Liquidado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && BaixaManual == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao) && LiquidacaoCartorio == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Nao))
                    return StatusDeBoletoEnum.Descontado;
                else if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Enviado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Confirmado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && LiquidacaoCartorio == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))
                    return StatusDeBoletoEnum.Cedido;
                else if (Gerado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Enviado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim) && Rejeitado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))
                    return StatusDeBoletoEnum.Rejeitado;
                else if(Cancelado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim))
                    return StatusDeBoletoEnum.Cancelado;

                // This is returned when no rule matches, for example when Gerado is Nao and no
                // other flag is Sim.
                return StatusDeBoletoEnum.NaoInformado;
            }
        }

        public string Agrupado { get; set; }

        public bool ParcelasAgrupadas
        {
            // A null or any value other than the Sim string reads as false.
            get => Agrupado == SimNaoClasse.ParaSimNaoString(SimNaoEnum.Sim);
        }
        public decimal ValorTotal { get; set; }
        public ContratoBancario Contrato { get; set; }
        public List<BoletoParcelaB1Bank> Parcelas { get; set; }
    }

    public class BoletoParcelaB1Bank
    {
        public int BoletoId { get; set; }
        public int DocumentoId { get; set; }
        public int DocumentoTipo { get; set; }
        public int ParcelaId { get; set; }
        public string SerialNf { get; set; }
        public decimal ValorParcela { get; set; }
        public int FilialId { get; set; }
        public string ParceiroCodigo { get; set; }
        public string ParceiroNome { get; set; }
    }
}
