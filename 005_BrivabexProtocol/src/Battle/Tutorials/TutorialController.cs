/*
 * Base class for tutorial scripts that run as coroutines, each advanced once per late update. A
 * derived class supplies MainCoroutine, which starts only after the component's Context implements
 * IContext; the controller keeps that context and uses it for every UI, hint and navigation
 * helper. Yielding another IEnumerator from a coroutine runs it as a nested child until it
 * finishes, and only then does the parent continue. Waits such as WaitForTime, WaitForGameOver and
 * ShowUIPage are meant to be yielded from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;
using Dvm;

namespace Brivabex.Protocol.Battle.Tutorials
{
	//教学控制器基类，每个控制器实质上是一个协程
	public abstract class TutorialController : BattleComponent
	{
		/// <summary>
		/// Running top-level coroutines. Stopped or finished entries are first set to null and
		/// removed at the end of a late update, so indices stay stable during iteration.
		/// </summary>
		private List<Coroutine> m_coroutines = new List<Coroutine>();
		
		//协程上下文
		public interface IContext
		{
			//显示教学中的UI
			void ShowUI(string[] paths);
			//隐藏教学中的UI
			void HideUI(params string[] paths);
			
			//显示UI页面
			void ShowUIPage(string pageName, string localizationKey);
			//UI页面是否可见
			bool IsUIPageVisible { get; }
			//隐藏UI页面
			void HideUIPage();
			
			//显示UI按钮指引提示
			void ShowUIHint(string path, int siblingIndex, bool buttonClick, Vector2D offset, UIHintType hintType, bool useFrameSize, Vector2D? frameSize, Vector2D? frameOffset);
			//隐藏UI按钮指引提示
			void HideUIHint();
			
			//显示UI文字
			void ShowUIText(string localizationKey, UITextType textType, UIAnchor textAnchor, Vector2D offset, Vector2D size, bool fullScreenClick);
			//隐藏UI文字
			void HideUIText(UITextType textType);
			
			//显示物体指引气泡提示
			void ShowTransformHint(Transform transform, string localizationKey, Vector2D offset);
			//隐藏物体指引气泡提示
			void HideTransformHint();
			//显示物体指引高亮
			void ShowTransformHighlight(Transform transform, Vector2D offset, Vector2D size);
			//隐藏物体指引高亮
			void HideTransformHighlight();
			
			//显示导航
			void ShowNavPath(Transform from, Transform to);
			//隐藏导航
			void HideNavPath();
		}
		
		protected abstract IEnumerator MainCoroutine();
		
		protected override void OnInitialize()
		{
			base.OnInitialize();
			
			// Late updates must be on, because both starting and stepping coroutines happen in
			// OnLateUpdate.
			IsLateUpdateEnabled = true;
		}
		
		protected override void OnLateUpdate()
		{
			base.OnLateUpdate();
			
			if (m_context != null)
			{
				// Count is read on each iteration, so coroutines created during a step are
				// appended and stepped in this same pass.
				for (var i = 0; i < m_coroutines.Count; i++)
				{
					var coroutine = m_coroutines[i];
					if (coroutine != null)
					{
						// Update returns false once the enumerator is exhausted; the finished
						// coroutine is then disposed and its slot nulled.
						if (!coroutine.Update())
						{
							coroutine.Dispose();
							m_coroutines[i] = null;
						}
					}
				}
				
				m_coroutines.RemoveAll(c => c == null);
			}
			else if (Context is IContext)
			{
				m_context = (IContext) Context;
				
				// MainCoroutine is registered here but first stepped on the following late update,
				// because this branch skips the stepping loop.
				CreateCoroutine(MainCoroutine());
			}
		}
		
		protected void HideUI(params string[] paths)
		{
			m_context.HideUI(paths);
	    }
		
		protected void ShowUI(params string[] paths)
		{
			m_context.ShowUI(paths);
	    }
		
		//显示页面(等待直到页面关闭）
	    protected IEnumerator ShowUIPage(string pageName, string localizationKey)
	    {
	    	// As with the other iterator helpers, nothing is shown until the returned enumerator
	    	// is first stepped; the coroutine then stays blocked until IsUIPageVisible turns
	    	// false.
	    	m_context.ShowUIPage(pageName, localizationKey);
	    	
	    	while (m_context.IsUIPageVisible)
	    	{
	    		yield return null;
	    	}
	    }
	    
	    //隐藏页面
	    protected void HideUIPage()
	    {
	    	m_context.HideUIPage();
	    }
	    
	    //显示UI按钮指引提示
	    protected IEnumerator ShowUIHint(string path, int siblingIndex, UIHintType hintType, Vector2D offset, bool buttonClick, bool useFrameSize = false, Vector2D? frameSize = null, Vector2D? frameOffset = null)
	    {
	    	// The hint is shown on the first step and the helper finishes one step later, so
	    	// yielding it pauses the caller for one frame.
	    	m_context.ShowUIHint(path, siblingIndex, buttonClick, offset, hintType, useFrameSize, frameSize, frameOffset);
        
	        yield return null;
	    }
	    
	    //隐藏UI按钮指引提示
	    protected void HideUIHint()
	    {
	    	m_context.HideUIHint();
	    }
	    
	    //显示UI文字
	    protected IEnumerator ShowUIText(string localizationKey, UITextType textType, UIAnchor textAnchor, Vector2D offset, Vector2D size, bool fullScreenClick)
	    {
	    	m_context.ShowUIText(localizationKey, textType, textAnchor, offset, size, fullScreenClick);
	        yield return null;
	    }
	    
	    //隐藏UI文字
	    protected void HideUIText(UITextType textType)
	    {
	    	m_context.HideUIText(textType);
	    }
	    
	    //显示物体气泡指引提示
	    protected void ShowTransformHint(Transform transform, string localizationKey, Vector2D offset)
	    {
	    	m_context.ShowTransformHint(transform, localizationKey, offset);
	    }
	    
	    //隐藏物体提示
	    protected void HideTransformHint()
	    {
	    	m_context.HideTransformHint();
	    }
	    
	    //显示物体高亮
	    protected void ShowTransformHighlight(Transform transform, Vector2D offset, Vector2D size)
	    {
	    	m_context.ShowTransformHighlight(transform, offset, size);
	    }
	    
	    //隐藏物体高亮
	    protected void HideTransformHighlight()
	    {
	    	m_context.HideTransformHighlight();
	    }
	    
	    //显示箭头指向物体
        protected void ShowTransformArrow(Transform transform)
        {
            // Arrow display goes to the transform's own event handlers rather than to the context,
            // and nothing happens when no handler is attached.
            transform.OnShowArrow?.Invoke(transform);
        }

        protected void HideTransformArrow(Transform transform)
        {
            transform.OnHideArrow?.Invoke(transform);
        }
	    
	    //等待一段时间
	    protected IEnumerator WaitForTime(uint milliseconds)
	    {
	    	// The argument is added directly to Simulator.Time; for example, at time 5000 a wait
	    	// of 1500 resumes on the first step where Time is at least 6500.
	    	var stopTime = Scene.Simulator.Time + milliseconds;
	    	while (stopTime > Scene.Simulator.Time)
	    	{
	    		yield return null;
	    	}
	    }
	    
	    protected IEnumerator WaitForGameOver()
	    {
	        while (!Scene.GameManager.ProcessController.IsGameOver)
	        {
	            yield return null;
	        }
	    }
	    
	    //显示导航路线
	    protected void ShowNavPath(Transform from, Transform to)
	    {
	    	m_context.ShowNavPath(from, to);
	    }
	    
	    //隐藏导航路线
	    protected void HideNavPath()
	    {
	    	m_context.HideNavPath();
	    }
	    
	    //创建协程
		protected Coroutine CreateCoroutine(IEnumerator coroutine, string name = null)
		{
			var c = new Coroutine(this, coroutine, name);
			m_coroutines.Add(c);
			return c;
		}
		
		protected void StopCoroutine(string name)
		{
			for (var i = 0; i < m_coroutines.Count; i++)
			{
				// Every coroutine with the given name is stopped, and a null name matches each
				// coroutine created without a name.
				if (m_coroutines[i] != null && m_coroutines[i].Name == name)
				{
					m_coroutines[i].Dispose();
					m_coroutines[i] = null;
				}
			}
		}
		
		protected void StopCoroutine(Coroutine coroutine)
		{
			for (var i = 0; i < m_coroutines.Count; i++)
			{
				if (m_coroutines[i] == coroutine)
				{
					m_coroutines[i].Dispose();
					m_coroutines[i] = null;
				}
			}
		}
		
		//改变AI
		protected void ChangeCatAI(string agentId)
		{
			foreach (var cat in Scene.Cats)
			{
				// Only non-local cats are changed, so the player's own character keeps its
				// control.
				if (!cat.IsLocalCharacter)
				{
	                cat.AI.ChangeAgentTemplate(agentId);
				}
			}
		}
		
		protected void ChangeMouseAI(string agentId)
		{
			foreach (var mouse in Scene.Mice)
			{
				if (!mouse.IsLocalCharacter)
				{
	                mouse.AI.ChangeAgentTemplate(agentId);
				}
			}
		}
		
		protected float CalculateDistance(Entity e1, Entity e2)
		{
	    	var position1 = GetPosition(e1);
	    	var position2 = GetPosition(e2);
	    	return Vector2D.Distance(position1, position2);
	    }
		
		private Vector2D GetPosition(Entity entity)
		{
	    	// The collider's position plus its center is preferred, and entities without a
	    	// collider fall back to their Transform position.
	    	var collider = entity.FindComponent<Physics.Collider>();
	    	if (collider != null)
	    		return collider.Position + collider.Center;
	    	
	    	var transform = entity.FindComponent<Transform>();
	    	return transform.Position;
		}
		
		/// <summary>
		/// Null when no player has Simulator.LocalUserId, in which case LocalCharacter and
		/// IsCompleted are null too.
		/// </summary>
		protected Player LocalPlayer => Scene.Players.FirstOrDefault(p => p.UserId == Simulator.LocalUserId);
                    
		protected Character LocalCharacter => LocalPlayer?.CharacterManager.CurrentCharacter;
        
        public bool? IsCompleted => LocalPlayer?.Team.IsWin;

		/// <summary>
		/// Set once from Context in OnLateUpdate before MainCoroutine starts; the helper methods
		/// use it directly.
		/// </summary>
		private IContext m_context;
		
        //协程简化器
		public sealed class Coroutine : DisposableObject
		{
			private TutorialController m_controller;
			private IEnumerator m_enumerator;
            private string m_name;
			/// <summary>
			/// Child coroutine created from a yielded IEnumerator; only this coroutine steps it,
			/// and it is not added to the controller's list.
			/// </summary>
			private Coroutine m_blockingCoroutine;
			
			internal Coroutine(TutorialController controller, IEnumerator enumerator, string name = null)
			{
				m_controller = controller;
				m_enumerator = enumerator;
		        m_name = name;
			}
			
			protected override void DisposeManaged()
			{
				// Disposing passes any pending child to the controller's StopCoroutine before the
				// base cleanup runs.
				if (m_blockingCoroutine != null)
					m_controller.StopCoroutine(m_blockingCoroutine);
				base.DisposeManaged();
			}
			
			//返回false表示结束
			internal bool Update()
			{
				// While a child runs, the parent does not advance. When the child finishes, the
				// parent steps again in the same call, so a child that ends at once costs no extra
				// frame.
				if (m_blockingCoroutine != null)
				{
					if (!m_blockingCoroutine.Update())
						m_blockingCoroutine = null;
					else
						return true;
				}
				
				if (m_enumerator.MoveNext())
				{
					// Any other yielded value, including null, just waits until the next step.
					if (m_enumerator.Current is IEnumerator blcokingCoroutine)
						m_blockingCoroutine = new Coroutine(m_controller, blcokingCoroutine);
					
					return true;
				}
				
				return false;
			}
		    
		    internal string Name => m_name;
		}
	}
}
