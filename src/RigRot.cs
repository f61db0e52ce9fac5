// Marks a participant's rig rotor; a cutscene turns it off while it hides the participant.
public class RigRot : ReloadableMonoBehaviour
{
}
