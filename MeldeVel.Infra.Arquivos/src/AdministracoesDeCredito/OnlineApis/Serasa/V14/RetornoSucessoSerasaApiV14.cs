/*
 * Models the JSON success reply of the credit report API as a tree of plain classes whose
 * lowercase property names match the reply's keys. A reply carries a list of Report objects plus
 * OptionalFeatures. Each Report branches into registration, identification, partner data, negative
 * records, facts and scores. Dates stay as strings and are never parsed here. Numeric and boolean
 * properties start at 0 or false, so a missing key reads the same as a real zero or false.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.Serasa.V14
{
    /// <summary>
    /// Root of the reply. JsonRetorno is a plain string outside the typed tree, so it can keep a
    /// raw copy of the reply alongside the parsed objects.
    /// </summary>
    public class RetornoSucessoSerasaApiV14
    {
        /// <summary>
        /// A reply may carry several reports, one per entry, each with its own reportName.
        /// </summary>
        public List<Report> reports { get; set; }
        public OptionalFeatures optionalFeatures { get; set; }
        public string JsonRetorno { get; set; }
    }
    /// <summary>
    /// Shared by IdentificationReport, Participacoes, Partner and Administrator. Every part,
    /// including zipCode, is a string, so leading zeros survive.
    /// </summary>
    public class Address
    {
        public string addressLine { get; set; }
        public string zipCode { get; set; }
        public string district { get; set; }
        public string city { get; set; }
        public string state { get; set; }
    }
    /// <summary>
    /// Each record group repeats one pattern: a list of individual occurrences plus a Summary of
    /// them. Bankrupts, Check, CollectionRecords, JudgementFilings, Notary, Pefin and Refin all
    /// follow it.
    /// </summary>
    public class Bankrupts
    {
        public List<BankruptsResponse> bankruptsResponse { get; set; }
        public Summary summary { get; set; }
    }
    public class BankruptsResponse
    {
        public string eventDate { get; set; }
        public string origin { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string varaCourt { get; set; }
        public string eventType { get; set; }
    }
    public class Check
    {
        public List<CheckResponse> checkResponse { get; set; }
        public Summary summary { get; set; }
    }
    /// <summary>
    /// bankAgencyId is an int, so an agency sent as 0123 is read as 123, while checkNumber stays a
    /// string and keeps its digits as sent.
    /// </summary>
    public class CheckResponse
    {
        public string occurrenceDate { get; set; }
        public string alinea { get; set; }
        public string bankName { get; set; }
        public int bankAgencyId { get; set; }
        public string checkNumber { get; set; }
        public int checkCount { get; set; }
        public string city { get; set; }
        public string federalUnit { get; set; }
    }
    public class CollectionRecords
    {
        public List<CollectionRecordsResponse> collectionRecordsResponse { get; set; }
        public Summary summary { get; set; }
    }
    /// <summary>
    /// amount is a decimal, so money values avoid binary rounding; principal is false both when it
    /// is absent and when it is sent as false.
    /// </summary>
    public class CollectionRecordsResponse
    {
        public string occurrenceDate { get; set; }
        public string legalNatureId { get; set; }
        public string legalNature { get; set; }
        public string contractId { get; set; }
        public string creditorName { get; set; }
        public decimal amount { get; set; }
        public string city { get; set; }
        public string federalUnit { get; set; }
        public bool principal { get; set; }
        public string debtMode { get; set; }
    }
    /// <summary>
    /// Company capital data under QSAReport; its two values are decimals and its date is kept as a
    /// string.
    /// </summary>
    public class CompanyData
    {
        public decimal socialCapitalValue { get; set; }
        public decimal accomplishedValue { get; set; }
        public string informationUpdateDate { get; set; }
        public string countryOrigin { get; set; }
        public string controlType { get; set; }
        public string nature { get; set; }
    }
    /// <summary>
    /// Unlike the other groups, a debt has no list of occurrences, only its type and a Summary; it
    /// appears in the debts lists of Partner and Administrator.
    /// </summary>
    public class Debt
    {
        public string debtType { get; set; }
        public Summary summary { get; set; }
    }
    /// <summary>
    /// Directors of the company, listed under QSAReport next to the partner list.
    /// </summary>
    public class DirectorCompleteReport
    {
        public List<DirectorsList> directorsList { get; set; }
    }
    public class DirectorsList
    {
        public string documentType { get; set; }
        public string documentId { get; set; }
        public string name { get; set; }
        public string role { get; set; }
        public string maritalStatus { get; set; }
        public string sinceDate { get; set; }
        public string mandateStart { get; set; }
        public string mandateEnd { get; set; }
        public string nationality { get; set; }
        public bool restrictionSign { get; set; }
        public bool documentConsistency { get; set; }
        public string informationUpdateDate { get; set; }
    }
    /// <summary>
    /// Groups court filings, bankruptcies and the history of company inquiries under one Report.
    /// </summary>
    public class Facts
    {
        public JudgementFilings judgementFilings { get; set; }
        public Bankrupts bankrupts { get; set; }
        public InquiryCompanyResponse inquiryCompanyResponse { get; set; }
    }
    /// <summary>
    /// One past period of inquiries, with its date and how many occurrences it had.
    /// </summary>
    public class Historical
    {
        public string inquiryDate { get; set; }
        public int occurrences { get; set; }
    }
    /// <summary>
    /// Main company identification. Text codes such as cnae and nireNumber are strings, while
    /// numberEmployees, importPurchases and exportSales read as 0 when absent. predecessorList
    /// stays null if the key is missing.
    /// </summary>
    public class IdentificationReport
    {
        public string updateDate { get; set; }
        public string documentNumber { get; set; }
        public string statusRegistration { get; set; }
        public string companyName { get; set; }
        public string companyAlias { get; set; }
        public Address address { get; set; }
        public Phone phone { get; set; }
        public string companyUrl { get; set; }
        public string partnership { get; set; }
        public string companyRegister { get; set; }
        public string companyRegisterDate { get; set; }
        public string companyFoundation { get; set; }
        public int numberEmployees { get; set; }
        public string taxOption { get; set; }
        public string stateRegistration { get; set; }
        public string economicActivity { get; set; }
        public decimal importPurchases { get; set; }
        public decimal exportSales { get; set; }
        public string cnae { get; set; }
        public string serasaActiveCode { get; set; }
        public string branchOffices { get; set; }
        public string nireNumber { get; set; }
        public List<PredecessorList> predecessorList { get; set; }
        public string legalNatureCode { get; set; }
    }
    /// <summary>
    /// Lists companies that made inquiries in results, with their counts in quantity.
    /// </summary>
    public class InquiryCompanyResponse
    {
        public List<Result> results { get; set; }
        public Quantity quantity { get; set; }
    }
    public class JudgementFilings
    {
        public List<JudgementFilingsResponse> judgementFilingsResponse { get; set; }
        public Summary summary { get; set; }
    }
    public class JudgementFilingsResponse
    {
        public string occurrenceDate { get; set; }
        public string legalNatureId { get; set; }
        public string legalNature { get; set; }
        public decimal amount { get; set; }
        public string distributor { get; set; }
        public string civilCourt { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public bool principal { get; set; }
    }
    /// <summary>
    /// Collects the negative record groups of one Report, each following the list plus Summary
    /// pattern.
    /// </summary>
    public class NegativeData
    {
        public Pefin pefin { get; set; }
        public Refin refin { get; set; }
        public CollectionRecords collectionRecords { get; set; }
        public Check check { get; set; }
        public Notary notary { get; set; }
    }
    public class Notary
    {
        public List<NotaryResponse> notaryResponse { get; set; }
        public Summary summary { get; set; }
    }
    public class NotaryResponse
    {
        public string occurrenceDate { get; set; }
        public decimal amount { get; set; }
        public string officeNumber { get; set; }
        public string city { get; set; }
        public string federalUnit { get; set; }
    }
    /// <summary>
    /// Extra sections outside the reports list. Its scores uses the same ScoresOpcional type as
    /// Report.scores, so score entries may appear in either place.
    /// </summary>
    public class OptionalFeatures
    {
        public QsaCompleteReport qsaCompleteReport { get; set; }
        public ScoresOpcional scores { get; set; }
        public RealtorioDeParticipacoesDeEmpresas companyParticipationsReport { get; set; }
    }
    /// <summary>
    /// The class name does not affect binding; the property companyParticipationsReport in
    /// OptionalFeatures is what matches the JSON key.
    /// </summary>
    public class RealtorioDeParticipacoesDeEmpresas
    {
        public List<Participacoes> participateds { get; set; }
    }
    /// <summary>
    /// One company in which the subject holds a stake, with its own address, participants and a
    /// resume of total capital held.
    /// </summary>
    public class Participacoes
    {
        public string participatedDocumentId { get; set; }
        public string digitDocument { get; set; }
        public string documentSequence { get; set; }
        public string participatedName { get; set; }
        public string statusCompany { get; set; }
        public Address address { get; set; }
        public string squareCompany { get; set; }
        public string updateDate { get; set; }
        public bool restrictionSign { get; set; }
        public List<Participantes> participants { get; set; }
        public Resumo resume { get; set; }
    }
    public class Resumo
    {
        /// <summary>
        /// The total percentage is a string here, unlike the decimal percentages of Partner, so it
        /// is not usable in arithmetic without parsing.
        /// </summary>
        public string participationPercentageCapitalTotal { get; set; }
    }
    public class Participantes
    {
        public string documentId { get; set; }
        public string digitDocument { get; set; }
        public string documentSequence { get; set; }
        public string participantName { get; set; }
        public string participationType { get; set; }
        public string participationPercentageCapital { get; set; }
        public bool restrictionSign { get; set; }
        public string companySituationCode { get; set; }
    }
    /// <summary>
    /// One partner from the full partner-and-administrator report. Voting and total capital
    /// percentages are decimals, and debts reuses the Debt type.
    /// </summary>
    public class Partner
    {
        public string kindPerson { get; set; }
        public string document { get; set; }
        public string documentDigit { get; set; }
        public string documentSequence { get; set; }
        public string name { get; set; }
        public string entryDate { get; set; }
        public string nationality { get; set; }
        public decimal percentageVotingCapital { get; set; }
        public decimal percentageCapital { get; set; }
        public bool restrictionIndicator { get; set; }
        public string relationship { get; set; }
        public Address address { get; set; }
        public Phone phone { get; set; }
        public List<Debt> debts { get; set; }
        public string documentBranch { get; set; }
        public string foundationDate { get; set; }
    }
    /// <summary>
    /// Shares Address, Phone and Debt with Partner but also carries term dates, office and birth
    /// data, all as strings.
    /// </summary>
    public class Administrator
    {
        public string kindPerson { get; set; }
        public string document { get; set; }
        public string documentBranch { get; set; }
        public string documentDigit { get; set; }
        public string documentSequence { get; set; }
        public string name { get; set; }
        public string office { get; set; }
        public string nationality { get; set; }
        public string maritalStatus { get; set; }
        public string startDateTerm { get; set; }
        public string endDateTerm { get; set; }
        public string entryDate { get; set; }
        public bool restrictionIndicator { get; set; }
        public string updateDate { get; set; }
        public string idNumber { get; set; }
        public string birthDate { get; set; }
        public string relationship { get; set; }
        public Address address { get; set; }
        public Phone phone { get; set; }
        public List<Debt> debts { get; set; }
    }
    /// <summary>
    /// Shorter partner list under QSAReport, separate from the Partner entries of
    /// QsaCompleteReport.
    /// </summary>
    public class PartnerCompleteReport
    {
        public List<PartnersList> partnersList { get; set; }
    }
    public class PartnersList
    {
        public string documentType { get; set; }
        public string documentId { get; set; }
        public string nationality { get; set; }
        public bool restrictionSign { get; set; }
        public bool documentConsistency { get; set; }
        public decimal capitalTotalValue { get; set; }
        public decimal capitalVoterValue { get; set; }
        public string name { get; set; }
        public string sinceDate { get; set; }
    }
    public class Pefin
    {
        public List<PefinResponse> pefinResponse { get; set; }
        public Summary summary { get; set; }
    }
    public class PefinResponse
    {
        public string occurrenceDate { get; set; }
        public string legalNatureId { get; set; }
        public string legalNature { get; set; }
        public string contractId { get; set; }
        public string creditorName { get; set; }
        public decimal amount { get; set; }
        public string federalUnit { get; set; }
        public bool principal { get; set; }
    }
    public class Phone
    {
        public string areaCode { get; set; }
        public string phoneNumber { get; set; }
    }
    public class PredecessorList
    {
        public string predecessorName { get; set; }
        public string predecessorDate { get; set; }
    }
    /// <summary>
    /// Full partner-and-administrator report reached through OptionalFeatures, holding share
    /// capital, partners and administrators.
    /// </summary>
    public class QsaCompleteReport
    {
        public ShareCapital shareCapital { get; set; }
        public List<Partner> partners { get; set; }
        public List<Administrator> administrators { get; set; }
    }
    /// <summary>
    /// Partner and director data carried inside each Report, separate from QsaCompleteReport under
    /// OptionalFeatures.
    /// </summary>
    public class QSAReport
    {
        public CompanyData companyData { get; set; }
        public PartnerCompleteReport partnerCompleteReport { get; set; }
        public DirectorCompleteReport directorCompleteReport { get; set; }
    }
    /// <summary>
    /// actual is the current inquiry count, and historical lists the counts of past periods.
    /// </summary>
    public class Quantity
    {
        public int actual { get; set; }
        public List<Historical> historical { get; set; }
    }
    public class Refin
    {
        public List<RefinResponse> refinResponse { get; set; }
        public Summary summary { get; set; }
    }
    public class RefinResponse
    {
        public string occurrenceDate { get; set; }
        public string legalNatureId { get; set; }
        public string legalNature { get; set; }
        public string contractId { get; set; }
        public string creditorName { get; set; }
        public decimal amount { get; set; }
        public bool principal { get; set; }
    }
    /// <summary>
    /// One report of the reply. Sections absent from the JSON stay null, so callers must check each
    /// before use. It carries both a single Score and a ScoresOpcional list.
    /// </summary>
    public class Report
    {
        public string reportName { get; set; }
        public Registration registration { get; set; }
        public IdentificationReport identificationReport { get; set; }
        public QSAReport QSAReport { get; set; }
        public NegativeData negativeData { get; set; }
        public Facts facts { get; set; }
        public Score score { get; set; }
        public ScoresOpcional scores { get; set; }
    }
    /// <summary>
    /// Person and company registration data side by side; all fields are strings, including the
    /// dates.
    /// </summary>
    public class Registration
    {
        public string consumerName { get; set; }
        public string motherName { get; set; }
        public string birthDate { get; set; }
        public string statusRegistration { get; set; }
        public string statusDate { get; set; }
        public string companyDocument { get; set; }
        public string companyName { get; set; }
        public string foundationDate { get; set; }
    }
    public class Result
    {
        public string occurrenceDate { get; set; }
        public string companyDocumentId { get; set; }
        public string companyName { get; set; }
        public string companyAlias { get; set; }
        public int daysQuantity { get; set; }
    }
    /// <summary>
    /// The main score is an int, so a missing score reads as 0, while ScoreResponse.score is a
    /// string.
    /// </summary>
    public class Score
    {
        public int score { get; set; }
        public string scoreModel { get; set; }
        public string defaultRate { get; set; }
        public string message { get; set; }
    }
    public class ShareCapital
    {
        public decimal capitalValue { get; set; }
        public decimal realizedCapitalValue { get; set; }
        public string origin { get; set; }
        public string nature { get; set; }
        public string updateDate { get; set; }
    }
    /// <summary>
    /// Shared summary for every record group: first and last dates as strings, count of
    /// occurrences, and balance as a decimal.
    /// </summary>
    public class Summary
    {
        public string firstOccurrence { get; set; }
        public string lastOccurrence { get; set; }
        public int count { get; set; }
        public decimal balance { get; set; }

    }
    /// <summary>
    /// Wraps a list of score results, used by both Report and OptionalFeatures.
    /// </summary>
    public class ScoresOpcional
    {
        public List<ScoreResponse> scoreResponse { get; set; }
    }
    public class ScoreResponse
    {
        public string score { get; set; }
        public string scoreModel { get; set; }
        public string message { get; set; }
        public List<ScoreParam> scoreParam { get; set; }
    }
    /// <summary>
    /// Free-form key and value pairs attached to a score result, both kept as strings.
    /// </summary>
    public class ScoreParam
    {
        public string key { get; set; }
        public string value { get; set; }
    }
}
