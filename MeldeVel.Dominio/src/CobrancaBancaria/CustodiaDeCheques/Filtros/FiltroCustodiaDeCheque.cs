/*
 * Plain holder of filter values for cheque custody: partner code, contract, branch, a cheque date
 * range, status ids and cheque numbers.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros
{
	public class FiltroCustodiaDeCheque
	{
		/// <summary>
		/// Both lists start empty rather than null, though their public setters can still replace
		/// them.
		/// </summary>
		public FiltroCustodiaDeCheque()
		{
			this.StatusIds = new List<int>();
			this.NumerosCheques = new List<int>();
		}

		public string CodigoParceiro { get; set; }
		public int ContratoId { get; set; }
		public DateTime? DataChequeDe { get; set; }
		public DateTime? DataChequeAte { get; set; }
		public List<int> StatusIds { get; set; }
		public int FilialId { get; set; }
		public List<int> NumerosCheques { get; set; }
	}
}
