/*
 * Shapes one Operation for OperationApi. Idoperation is not in the constructor, so a new Operation
 * is posted without it and receives it only from the reply.
 */
namespace IO.Swagger.Model
{
    public class Operation
    {
        public Operation(string date, int? montant, string type, string idcomptable, string idjoueur)
        {
            Date = date;
            Montant = montant;
            Type = type;
            Idcomptable = idcomptable;
            Idjoueur = idjoueur;
        }

        public int? Idoperation { get; set; }
        public string Date { get; set; }
        public int? Montant { get; set; }
        public string Type { get; set; }
        public string Idcomptable { get; set; }
        public string Idjoueur { get; set; }
    }
}
