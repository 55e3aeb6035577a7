/*
 * Expands a stack-loss selector into the buff kinds it covers. All gives MindEye, AntiBody and
 * Miasma in that order, and each single selector gives a one-element array.
 */
using static BattleScene;
using UnityEngine;

public static class sSkillStackLostExtension
{
    public static eBuffKind[] GetStackKind(this sSkillStackLost _e)
    {
        // Any selector not handled below leaves res null, so callers get null rather than an empty
        // array.
        eBuffKind[] res = null;

        switch (_e)
        {
            case sSkillStackLost.All:
            {
                res    = new eBuffKind[3];
                res[0] = eBuffKind.MindEye;
                res[1] = eBuffKind.AntiBody;
                res[2] = eBuffKind.Miasma;
            }
            break;

            case sSkillStackLost.MindEye:
            case sSkillStackLost.Anti:
            case sSkillStackLost.Miasma:
            {
                res = new eBuffKind[1];

                // The inner switch only sees the three values admitted by the outer case labels,
                // so res[0] is always assigned.
                switch (_e)
                {
                    case sSkillStackLost.MindEye: res[0] = eBuffKind.MindEye; break;
                    case sSkillStackLost.Anti: res[0] = eBuffKind.AntiBody; break;
                    case sSkillStackLost.Miasma: res[0] = eBuffKind.Miasma; break;
                }
            }
            break;
        }

        return res;
    }
}
