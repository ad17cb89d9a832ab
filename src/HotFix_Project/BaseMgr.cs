/*
 * Abstract base for managers: it stores the GameFacade passed to its constructor and offers empty
 * virtual Init, Update, FixedUpdate and OnDestroy hooks for subclasses to override.
 */
namespace HotFix_Project
{
    public abstract class BaseMgr
    {

        protected GameFacade facade;

        protected BaseMgr(GameFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Init()
        {

        }

        public virtual void Update()
        {

        }
        public virtual void FixedUpdate()
        {

        }
        public virtual void OnDestroy()
        {

        }
    }
}
