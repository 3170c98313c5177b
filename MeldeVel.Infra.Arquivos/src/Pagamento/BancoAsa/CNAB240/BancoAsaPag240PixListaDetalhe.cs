/*
 * Filters the mixed array of parsed records, each of any record class, by exact record type and
 * lot number. Every public method passes a lot condition to DoLote, so every call scans the whole
 * array once. The lists come back in file order because Where keeps the array's order. Complement
 * lookups also compare NumeroSequencialDoRegistroNoLote, so that field must be read from the file
 * correctly. A null entry in the array throws NullReferenceException, because GetType is called on
 * each entry.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote4;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240
{
    /// <summary>
    /// Finds the detail records of a return file read by RetornoBancoAsaPag240: the segments of one
    /// lot, and the complement (B, Pix B or Z) of a segment, which is the nearest one of its kind
    /// that follows it in the same lot.
    /// </summary>
    public static class BancoAsaPag240PixListaDetalhe
    {
        /// <summary>
        /// Returns an empty list, not null, when the lot has no segment A. Records of a class
        /// derived from BancoAsaPag240SegmentoA are left out, because DoLote compares exact types.
        /// </summary>
        public static List<BancoAsaPag240SegmentoA> BuscarDetalheSegmentoA(object[] listaDeRegistros, int loteDeServico) =>
            DoLote<BancoAsaPag240SegmentoA>(listaDeRegistros, c => c.LoteDeServico == loteDeServico);

        public static List<BancoAsaPag240SegmentoJ> ObterDetalheSegmentoJ(object[] listaDeRegistros, int loteDeServico) =>
            DoLote<BancoAsaPag240SegmentoJ>(listaDeRegistros, c => c.LoteDeServico == loteDeServico);

        public static List<BancoAsaPag240SegmentoO> ObterDetalheSegmentoO(object[] listaDeRegistros, int loteDeServico) =>
            DoLote<BancoAsaPag240SegmentoO>(listaDeRegistros, c => c.LoteDeServico == loteDeServico);

        /// <summary>
        /// N1 and N2 are separate record classes, so GPS and DARF segments of the same lot come
        /// back from different methods.
        /// </summary>
        public static List<BancoAsaPag240SegmentoN1Gps> ObterDetalheSegmentoN1(object[] listaDeRegistros, int loteDeServico) =>
            DoLote<BancoAsaPag240SegmentoN1Gps>(listaDeRegistros, c => c.LoteDeServico == loteDeServico);

        public static List<BancoAsaPag240SegmentoN2Darf> ObterDetalheSegmentoN2(object[] listaDeRegistros, int loteDeServico) =>
            DoLote<BancoAsaPag240SegmentoN2Darf>(listaDeRegistros, c => c.LoteDeServico == loteDeServico);

        /// <summary>
        /// Example: lot 1 holds A at 1, B at 2, A at 3 and B at 4. For the A at 3, only the B at 4
        /// has a higher sequence number, so it is returned. With no higher B in the lot, the result
        /// is null. The search does not stop at the next segment A, so a segment without a B of its
        /// own gets the B that follows a later segment.
        /// </summary>
        public static BancoAsaPag240SegmentoB BuscarDetalheSegmentoB(object[] listaDeRegistros, int loteDeServico, int numeroSequencialDoRegistro) =>
            DoLote<BancoAsaPag240SegmentoB>(listaDeRegistros, c => c.LoteDeServico == loteDeServico && c.NumeroSequencialDoRegistroNoLote > numeroSequencialDoRegistro)
                .OrderBy(c => c.NumeroSequencialDoRegistroNoLote).FirstOrDefault();

        /// <summary>
        /// Works like BuscarDetalheSegmentoB, but only BancoAsaPag240SegmentoBPix records match,
        /// never plain B records.
        /// </summary>
        public static BancoAsaPag240SegmentoBPix BuscarDetalheSegmentoBPix(object[] listaDeRegistros, int loteDeServico, int numeroSequencialDoRegistro) =>
            DoLote<BancoAsaPag240SegmentoBPix>(listaDeRegistros, c => c.LoteDeServico == loteDeServico && c.NumeroSequencialDoRegistroNoLote > numeroSequencialDoRegistro)
                .OrderBy(c => c.NumeroSequencialDoRegistroNoLote).FirstOrDefault();

        /// <summary>
        /// Passing the same segment number here and to the B lookups gives both complements of one
        /// payment. The result is null when no Z follows it in the lot.
        /// </summary>
        public static BancoAsaPag240SegmentoZ BuscarDetalheSegmentoZ(object[] listaDeRegistros, int loteDeServico, int numeroSequencialDoRegistro) =>
            DoLote<BancoAsaPag240SegmentoZ>(listaDeRegistros, c => c.LoteDeServico == loteDeServico && c.NumeroSequencialDoRegistroNoLote > numeroSequencialDoRegistro)
                .OrderBy(c => c.NumeroSequencialDoRegistroNoLote).FirstOrDefault();

        /// <summary>
        /// Records of exactly this type, in file order, that satisfy the condition.
        /// </summary>
        private static List<T> DoLote<T>(object[] listaDeRegistros, System.Func<T, bool> condicao) =>
            listaDeRegistros.Where(c => c.GetType() == typeof(T)).Cast<T>().Where(condicao).ToList();
    }
}
