// Stand-in du serveur de l'API REST (ce n'est pas le vrai serveur) : les routes que le client
// IO.Swagger appelle, ressources gardées en mémoire à partir de donnees.json.
// Aucun mot de passe n'est vérifié.
using System.Text.Json;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();

// Nom de l'identifiant de chaque ressource
var cles = new Dictionary<string, string>
{
    ["techniciens"] = "id",
    ["joueurs"] = "id",
    ["parties"] = "idpartie",
    ["associationparties"] = "idassociation",
    ["operations"] = "idoperation"
};
var donnees = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "donnees.json")),
    documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
var ressources = cles.Keys.ToDictionary(nom => nom,
    nom => donnees[nom]?.AsArray().Select(n => n.AsObject()).ToList() ?? new List<JsonObject>());

List<JsonObject> Filtrer(string nom, string champ, string valeur) =>
    ressources[nom].Where(o => o[champ]?.ToString() == valeur).ToList();

IResult Lister(string nom, string champ, string valeur)
{
    lock (ressources) return Results.Ok(Filtrer(nom, champ, valeur));
}

IResult Chercher(string nom, string champ, string valeur)
{
    lock (ressources)
    {
        JsonObject trouve = Filtrer(nom, champ, valeur).FirstOrDefault();
        return trouve == null ? Results.NotFound() : Results.Ok(trouve);
    }
}

IResult Creer(string nom, JsonObject corps)
{
    lock (ressources)
    {
        int id = ressources[nom].Select(o => (int)o[cles[nom]]).DefaultIfEmpty(0).Max() + 1;
        corps[cles[nom]] = id;
        ressources[nom].Add(corps);
        return Results.Created("/" + nom + "/" + id, corps);
    }
}

IResult Modifier(string nom, int id, JsonObject corps)
{
    lock (ressources)
    {
        JsonObject stocke = Filtrer(nom, cles[nom], id.ToString()).FirstOrDefault();
        if (stocke == null) return Results.NotFound();
        foreach (var (champ, valeur) in corps.ToList())
            stocke[champ] = valeur?.DeepClone();
        stocke[cles[nom]] = id;
        return Results.Ok(stocke);
    }
}

IResult Supprimer(string nom, int id)
{
    lock (ressources)
    {
        JsonObject stocke = Filtrer(nom, cles[nom], id.ToString()).FirstOrDefault();
        if (stocke == null) return Results.NotFound();
        ressources[nom].Remove(stocke);
        return Results.NoContent();
    }
}

app.MapGet("/techniciens/login/{login}", (string login) => Chercher("techniciens", "login", login));

app.MapGet("/joueurs/pseudo/{pseudo}", (string pseudo) => Chercher("joueurs", "pseudo", pseudo));
app.MapGet("/joueurs/{id:int}", (int id) => Chercher("joueurs", "id", id.ToString()));
app.MapPut("/joueurs/{id:int}", (int id, JsonObject corps) => Modifier("joueurs", id, corps));

app.MapGet("/parties/date/{date}", (string date) => Lister("parties", "datereservation", date));
app.MapGet("/parties/{id:int}", (int id) => Chercher("parties", "idpartie", id.ToString()));
app.MapPost("/parties", (JsonObject corps) => Creer("parties", corps));
app.MapPut("/parties/{id:int}", (int id, JsonObject corps) => Modifier("parties", id, corps));
app.MapDelete("/parties/{id:int}", (int id) => Supprimer("parties", id));

app.MapGet("/associationparties/partie/{idpartie:int}", (int idpartie) => Lister("associationparties", "idpartie", "/parties/" + idpartie));
app.MapPost("/associationparties", (JsonObject corps) => Creer("associationparties", corps));
app.MapPut("/associationparties/{id:int}", (int id, JsonObject corps) => Modifier("associationparties", id, corps));
app.MapDelete("/associationparties/{id:int}", (int id) => Supprimer("associationparties", id));

app.MapPost("/operations", (JsonObject corps) => Creer("operations", corps));

app.Run(app.Configuration["urls"] ?? "http://localhost:8080");
