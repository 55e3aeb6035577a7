/// <summary>
/// Maps each eChildUIProcType to a count: 1 for Fading and the four Moving_ directions, 2 for any
/// other value.
/// </summary>
public static class eChildUIExtension
{
    public static int GetProcArrayCount( this eChildUIProcType _e )
    {
        switch( _e ){
            case eChildUIProcType.Fading:
            case eChildUIProcType.Moving_Up:
            case eChildUIProcType.Moving_Down:
            case eChildUIProcType.Moving_Right:
            case eChildUIProcType.Moving_Left:
                return 1;

            default:
                return 2;
        }
    }
}
