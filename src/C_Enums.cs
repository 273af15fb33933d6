/// <summary>
/// The game's enums. Effects keeps the order of the clips in Resources/Other (C_Start maps clip i
/// to value i), and each Local name is the resource folder of that locale.
/// </summary>
public class C_Enums
{
    public enum Effects { chikengame, firework, help, jokebox, lampOn, otherButton, parentsHAHA, showcake, startButton, tindin, tvOn }

    public enum Arrow { left, right }

    public enum Local { ENG, RUS, FRA, ISP, PORT, GER, POL, ITA, GRE, CHN, CZE, DUT }

    public enum ButtonType { eBack, eExit, eMenu, ePro, ePlay, eSite, eRate, eSound }

    public enum Anim { idle, Move, peppaSpeak, GjorgeSpeak, PeppaSoHard }
}
