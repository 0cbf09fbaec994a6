/// <summary>
/// Declares an empty Enumerators class and four global enums; each member's integer value is its
/// zero-based position, so reordering members renumbers them.
/// </summary>
class Enumerators
{
}

public enum Project_Names { Line2, Line3, Moasese }
public enum Eq_Names
{
    Savari, Vanet, Loder, Bil, Compressi, Lifterak, Locomotiv, Jaresaghil, Mixer, Keshande, Minibus, Treyli, Motorsiklet, TBM, Haffar, JaresaghilBumKhoshk, Greyder,
    TankerAab, VanetMazda, TajhizatOmrani, Baabkat, Vagon
}
public enum Owner_Names { Ghorb, Niru, Estijari }
public enum Eq_Types { Haffari_Mek, Haffari_Omoomi, Raahsazi, Sangin_NimeSangin, Sabok, Tajhizat }
