/// <summary>
/// Maps integer sound indices to lowercase file-name strings for background tracks and sound
/// effects. Each enum fixes the number of a name, each string constant holds the matching name, and
/// GetBgmFileName and GetSeFileName turn an index, normally an enum member cast to int, into that
/// constant through a switch. The enums, constants and switch cases are kept in step by hand, so a
/// member added in one place but not the others makes its lookup return string.Empty. Nothing here
/// is mutable, so the lookups can be called from anywhere in any order.
/// </summary>
public static class AudioName_new
{
    /// <summary>
    /// Background track indices. The members after None count up implicitly, so BGM00 through BGM20
    /// are 0 through 20. Inserting a member in the middle would renumber every later track and
    /// change what a stored or serialized int refers to, so new tracks belong after BGM20 or after
    /// JINGLE05.
    /// </summary>
    public enum eBgmName_new
    {
        /// <summary>
        /// None is -1, which matches no switch case, so passing it to GetBgmFileName falls through
        /// to string.Empty.
        /// </summary>
        None = -1,
        /// <summary>
        /// BGM00 is 0 because it follows None with no explicit value; it would still be 0 if None
        /// were removed, since it would then be the first member.
        /// </summary>
        BGM00,
        BGM01,
        BGM02,
        BGM03,
        BGM04,
        BGM05,
        BGM06,
        BGM07,
        BGM08,
        BGM09,
        BGM10,
        BGM11,
        BGM12,
        BGM13,
        BGM14,
        BGM15,
        BGM16,
        BGM17,
        BGM18,
        BGM19,
        BGM20,

        /// <summary>
        /// Jingles restart at an explicit 1000, leaving 21 through 999 free for more tracks without
        /// a collision; JINGLE02 through JINGLE05 follow implicitly as 1001 through 1004.
        /// </summary>
        JINGLE01 = 1000,
        JINGLE02,
        JINGLE03,
        JINGLE04,
        JINGLE05,
    }

    /// <summary>
    /// Sound effect indices. With None at -1, SE00 through SE94 take the implicit values 0 through
    /// 94, giving 95 effect slots. Here too, a member inserted in the middle shifts every later
    /// value, while one appended after SE94 becomes 95.
    /// </summary>
    public enum eSeName_new
    {
        /// <summary>
        /// None is -1 and has no case in GetSeFileName, so it resolves to string.Empty.
        /// </summary>
        None = -1,
        SE00,
        SE01,
        SE02,
        SE03,
        SE04,
        SE05,
        SE06,
        SE07,
        SE08,
        SE09,
        SE10,
        SE11,
        SE12,
        SE13,
        SE14,
        SE15,
        SE16,
        SE17,
        SE18,
        SE19,
        SE20,
        SE21,
        SE22,
        SE23,
        SE24,
        SE25,
        SE26,
        SE27,
        SE28,
        SE29,
        SE30,
        SE31,
        SE32,
        SE33,
        SE34,
        SE35,
        SE36,
        SE37,
        SE38,
        SE39,
        SE40,
        SE41,
        SE42,
        SE43,
        SE44,
        SE45,
        SE46,
        SE47,
        SE48,
        SE49,
        SE50,
        SE51,
        SE52,
        SE53,
        SE54,
        SE55,
        SE56,
        SE57,
        SE58,
        SE59,
        SE60,
        SE61,
        SE62,
        SE63,
        SE64,
        SE65,
        SE66,
        SE67,
        SE68,
        SE69,
        SE70,
        SE71,
        SE72,
        SE73,
        SE74,
        SE75,
        SE76,
        SE77,
        SE78,
        SE79,
        SE80,
        SE81,
        SE82,
        SE83,
        SE84,
        SE85,
        SE86,
        SE87,
        SE88,
        SE89,
        SE90,
        SE91,
        SE92,
        SE93,
        SE94,
    }

 
    /// <summary>
    /// File-name constants for the tracks, each the lowercase form of the matching enum member.
    /// Because they are const, their values are compiled into any calling assembly, so a changed
    /// string reaches other assemblies only after they are rebuilt.
    /// </summary>
    public const string BGM00 = "bgm00";
    public const string BGM01 = "bgm01";
    public const string BGM02 = "bgm02";
    public const string BGM03 = "bgm03";
    public const string BGM04 = "bgm04";
    public const string BGM05 = "bgm05";
    public const string BGM06 = "bgm06";
    public const string BGM07 = "bgm07";
    public const string BGM08 = "bgm08";
    public const string BGM09 = "bgm09";
    public const string BGM10 = "bgm10";
    public const string BGM11 = "bgm11";
    public const string BGM12 = "bgm12";
    public const string BGM13 = "bgm13";
    public const string BGM14 = "bgm14";
    public const string BGM15 = "bgm15";
    public const string BGM16 = "bgm16";
    public const string BGM17 = "bgm17";
    public const string BGM18 = "bgm18";
    public const string BGM19 = "bgm19";
    public const string BGM20 = "bgm20";

    /// <summary>
    /// Jingle names, returned for indices 1000 through 1004.
    /// </summary>
    public const string JINGLE01 = "jingle01";
    public const string JINGLE02 = "jingle02";
    public const string JINGLE03 = "jingle03";
    public const string JINGLE04 = "jingle04";
    public const string JINGLE05 = "jingle05";

    /// <summary>
    /// Accepts a raw int, so a stored number can be passed as is, and returns the name whose case
    /// matches it. For example, (int)eBgmName_new.JINGLE03 is 1002 and returns jingle03, and 7
    /// returns bgm07.
    /// </summary>
    public static string GetBgmFileName(int _index)
    {
        // Each case casts an enum member to int, so the match is on its numeric value; changing a
        // member's value moves the index its name answers to without editing this switch.
        switch (_index)
        {
            case (int)eBgmName_new.BGM00: return BGM00;
            case (int)eBgmName_new.BGM01: return BGM01;
            case (int)eBgmName_new.BGM02: return BGM02;
            case (int)eBgmName_new.BGM03: return BGM03;
            case (int)eBgmName_new.BGM04: return BGM04;
            case (int)eBgmName_new.BGM05: return BGM05;
            case (int)eBgmName_new.BGM06: return BGM06;
            case (int)eBgmName_new.BGM07: return BGM07;
            case (int)eBgmName_new.BGM08: return BGM08;
            case (int)eBgmName_new.BGM09: return BGM09;
            case (int)eBgmName_new.BGM10: return BGM10;
            case (int)eBgmName_new.BGM11: return BGM11;
            case (int)eBgmName_new.BGM12: return BGM12;
            case (int)eBgmName_new.BGM13: return BGM13;
            case (int)eBgmName_new.BGM14: return BGM14;
            case (int)eBgmName_new.BGM15: return BGM15;
            case (int)eBgmName_new.BGM16: return BGM16;
            case (int)eBgmName_new.BGM17: return BGM17;
            case (int)eBgmName_new.BGM18: return BGM18;
            case (int)eBgmName_new.BGM19: return BGM19;
            case (int)eBgmName_new.BGM20: return BGM20;

            // Indices 21 through 999 and anything above 1004 hit no case, so a value computed as
            // the last track plus one, 21, already lands outside the table.
            case (int)eBgmName_new.JINGLE01: return JINGLE01;
            case (int)eBgmName_new.JINGLE02: return JINGLE02;
            case (int)eBgmName_new.JINGLE03: return JINGLE03;
            case (int)eBgmName_new.JINGLE04: return JINGLE04;
            case (int)eBgmName_new.JINGLE05: return JINGLE05;

        }

        // Reached for -1, for any index in the gaps, and for negative or large values. Callers
        // receive string.Empty rather than an exception and have to check for it themselves.
        return string.Empty;
    }

    /// <summary>
    /// Effect name constants, one per eSeName_new member from SE00 to SE94, following the same
    /// lowercase pattern as the tracks.
    /// </summary>
    public const string SE00 = "se00";
    public const string SE01 = "se01";
    public const string SE02 = "se02";
    public const string SE03 = "se03";
    public const string SE04 = "se04";
    public const string SE05 = "se05";
    public const string SE06 = "se06";
    public const string SE07 = "se07";
    public const string SE08 = "se08";
    public const string SE09 = "se09";
    public const string SE10 = "se10";
    public const string SE11 = "se11";
    public const string SE12 = "se12";
    public const string SE13 = "se13";
    public const string SE14 = "se14";
    public const string SE15 = "se15";
    public const string SE16 = "se16";
    public const string SE17 = "se17";
    public const string SE18 = "se18";
    public const string SE19 = "se19";
    public const string SE20 = "se20";
    public const string SE21 = "se21";
    public const string SE22 = "se22";
    public const string SE23 = "se23";
    public const string SE24 = "se24";
    public const string SE25 = "se25";
    public const string SE26 = "se26";
    public const string SE27 = "se27";
    public const string SE28 = "se28";
    public const string SE29 = "se29";
    public const string SE30 = "se30";
    public const string SE31 = "se31";
    public const string SE32 = "se32";
    public const string SE33 = "se33";
    public const string SE34 = "se34";
    public const string SE35 = "se35";
    public const string SE36 = "se36";
    public const string SE37 = "se37";
    public const string SE38 = "se38";
    public const string SE39 = "se39";
    public const string SE40 = "se40";
    public const string SE41 = "se41";
    public const string SE42 = "se42";
    public const string SE43 = "se43";
    public const string SE44 = "se44";
    public const string SE45 = "se45";
    public const string SE46 = "se46";
    public const string SE47 = "se47";
    public const string SE48 = "se48";
    public const string SE49 = "se49";
    public const string SE50 = "se50";
    public const string SE51 = "se51";
    public const string SE52 = "se52";
    public const string SE53 = "se53";
    public const string SE54 = "se54";
    public const string SE55 = "se55";
    public const string SE56 = "se56";
    public const string SE57 = "se57";
    public const string SE58 = "se58";
    public const string SE59 = "se59";
    public const string SE60 = "se60";
    public const string SE61 = "se61";
    public const string SE62 = "se62";
    public const string SE63 = "se63";
    public const string SE64 = "se64";
    public const string SE65 = "se65";
    public const string SE66 = "se66";
    public const string SE67 = "se67";
    public const string SE68 = "se68";
    public const string SE69 = "se69";
    public const string SE70 = "se70";
    public const string SE71 = "se71";
    public const string SE72 = "se72";
    public const string SE73 = "se73";
    public const string SE74 = "se74";
    public const string SE75 = "se75";
    public const string SE76 = "se76";
    public const string SE77 = "se77";
    public const string SE78 = "se78";
    public const string SE79 = "se79";
    public const string SE80 = "se80";
    public const string SE81 = "se81";
    public const string SE82 = "se82";
    public const string SE83 = "se83";
    public const string SE84 = "se84";
    public const string SE85 = "se85";
    public const string SE86 = "se86";
    public const string SE87 = "se87";
    public const string SE88 = "se88";
    public const string SE89 = "se89";
    public const string SE90 = "se90";
    public const string SE91 = "se91";
    public const string SE92 = "se92";
    public const string SE93 = "se93";
    public const string SE94 = "se94";

    /// <summary>
    /// Same approach as GetBgmFileName over the single range 0 to 94. For example,
    /// (int)eSeName_new.SE42 is 42 and returns se42, while 95 or -1 match nothing.
    /// </summary>
    public static string GetSeFileName(int _index)
    {
        // Because the cases run without gaps from 0, the result currently matches a range check
        // plus formatting, but listing each name lets one entry be renamed without affecting the
        // others.
        switch (_index)
        {
            case (int)eSeName_new.SE00: return SE00;
            case (int)eSeName_new.SE01: return SE01;
            case (int)eSeName_new.SE02: return SE02;
            case (int)eSeName_new.SE03: return SE03;
            case (int)eSeName_new.SE04: return SE04;
            case (int)eSeName_new.SE05: return SE05;
            case (int)eSeName_new.SE06: return SE06;
            case (int)eSeName_new.SE07: return SE07;
            case (int)eSeName_new.SE08: return SE08;
            case (int)eSeName_new.SE09: return SE09;
            case (int)eSeName_new.SE10: return SE10;
            case (int)eSeName_new.SE11: return SE11;
            case (int)eSeName_new.SE12: return SE12;
            case (int)eSeName_new.SE13: return SE13;
            case (int)eSeName_new.SE14: return SE14;
            case (int)eSeName_new.SE15: return SE15;
            case (int)eSeName_new.SE16: return SE16;
            case (int)eSeName_new.SE17: return SE17;
            case (int)eSeName_new.SE18: return SE18;
            case (int)eSeName_new.SE19: return SE19;
            case (int)eSeName_new.SE20: return SE20;
            case (int)eSeName_new.SE21: return SE21;
            case (int)eSeName_new.SE22: return SE22;
            case (int)eSeName_new.SE23: return SE23;
            case (int)eSeName_new.SE24: return SE24;
            case (int)eSeName_new.SE25: return SE25;
            case (int)eSeName_new.SE26: return SE26;
            case (int)eSeName_new.SE27: return SE27;
            case (int)eSeName_new.SE28: return SE28;
            case (int)eSeName_new.SE29: return SE29;
            case (int)eSeName_new.SE30: return SE30;
            case (int)eSeName_new.SE31: return SE31;
            case (int)eSeName_new.SE32: return SE32;
            case (int)eSeName_new.SE33: return SE33;
            case (int)eSeName_new.SE34: return SE34;
            case (int)eSeName_new.SE35: return SE35;
            case (int)eSeName_new.SE36: return SE36;
            case (int)eSeName_new.SE37: return SE37;
            case (int)eSeName_new.SE38: return SE38;
            case (int)eSeName_new.SE39: return SE39;
            case (int)eSeName_new.SE40: return SE40;
            case (int)eSeName_new.SE41: return SE41;
            case (int)eSeName_new.SE42: return SE42;
            case (int)eSeName_new.SE43: return SE43;
            case (int)eSeName_new.SE44: return SE44;
            case (int)eSeName_new.SE45: return SE45;
            case (int)eSeName_new.SE46: return SE46;
            case (int)eSeName_new.SE47: return SE47;
            case (int)eSeName_new.SE48: return SE48;
            case (int)eSeName_new.SE49: return SE49;
            case (int)eSeName_new.SE50: return SE50;
            case (int)eSeName_new.SE51: return SE51;
            case (int)eSeName_new.SE52: return SE52;
            case (int)eSeName_new.SE53: return SE53;
            case (int)eSeName_new.SE54: return SE54;
            case (int)eSeName_new.SE55: return SE55;
            case (int)eSeName_new.SE56: return SE56;
            case (int)eSeName_new.SE57: return SE57;
            case (int)eSeName_new.SE58: return SE58;
            case (int)eSeName_new.SE59: return SE59;
            case (int)eSeName_new.SE60: return SE60;
            case (int)eSeName_new.SE61: return SE61;
            case (int)eSeName_new.SE62: return SE62;
            case (int)eSeName_new.SE63: return SE63;
            case (int)eSeName_new.SE64: return SE64;
            case (int)eSeName_new.SE65: return SE65;
            case (int)eSeName_new.SE66: return SE66;
            case (int)eSeName_new.SE67: return SE67;
            case (int)eSeName_new.SE68: return SE68;
            case (int)eSeName_new.SE69: return SE69;
            case (int)eSeName_new.SE70: return SE70;
            case (int)eSeName_new.SE71: return SE71;
            case (int)eSeName_new.SE72: return SE72;
            case (int)eSeName_new.SE73: return SE73;
            case (int)eSeName_new.SE74: return SE74;
            case (int)eSeName_new.SE75: return SE75;
            case (int)eSeName_new.SE76: return SE76;
            case (int)eSeName_new.SE77: return SE77;
            case (int)eSeName_new.SE78: return SE78;
            case (int)eSeName_new.SE79: return SE79;
            case (int)eSeName_new.SE80: return SE80;
            case (int)eSeName_new.SE81: return SE81;
            case (int)eSeName_new.SE82: return SE82;
            case (int)eSeName_new.SE83: return SE83;
            case (int)eSeName_new.SE84: return SE84;
            case (int)eSeName_new.SE85: return SE85;
            case (int)eSeName_new.SE86: return SE86;
            case (int)eSeName_new.SE87: return SE87;
            case (int)eSeName_new.SE88: return SE88;
            case (int)eSeName_new.SE89: return SE89;
            case (int)eSeName_new.SE90: return SE90;
            case (int)eSeName_new.SE91: return SE91;
            case (int)eSeName_new.SE92: return SE92;
            case (int)eSeName_new.SE93: return SE93;
            case (int)eSeName_new.SE94: return SE94;
        }

        // Any index outside 0 to 94 ends here with string.Empty; so does an effect added to the
        // enum without a matching case.
        return string.Empty;
    }
}
