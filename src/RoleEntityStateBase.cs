/// <summary>
/// Base for role entity states. It holds the owning entity and a state tag that each subclass sets
/// in its constructor, plus abstract enter, exit and update hooks.
/// </summary>
public abstract class RoleEntityStateBase
{
    public GlobalEnum.RoleEntityState State
    {
        get { return m_State; }
    }
    protected GlobalEnum.RoleEntityState m_State;
    protected RoleEntity m_RoleEntity;

    public RoleEntityStateBase(RoleEntity roleEntity)
    {
        m_RoleEntity = roleEntity;
    }

    public abstract void OnEnter();

    public abstract void OnExit();

    public abstract void OnUpdate();
    
}
