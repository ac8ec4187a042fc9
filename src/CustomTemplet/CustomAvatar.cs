using NetModel.Player;

namespace CustomTemplet
{
    /// <summary>
    /// The model of the custom template.
    /// </summary>
    public class CustomAvatar : BaseAvatar
    {
    }
}
