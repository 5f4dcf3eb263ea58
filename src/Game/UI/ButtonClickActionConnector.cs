using System;
using Assets.QuaneRio.UI;
using UnityEngine;
using UnityEngine.UI;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI
{
	/// <summary>
	/// Button 의 클릭을 처리하는 스크립트를 연결합니다. <br/>
	/// 이 클래스는 버튼의 지정된 이벤트에 필드나 메서드를 연결합니다. <br/>
	/// </summary>
	public class ButtonClickActionConnector 
	{
		private MonoBehaviour owner;

		public ButtonClickActionConnector(MonoBehaviour owner)
		{
			this.owner = owner;
		}

		class Command<T> where T : Transform
		{
			public MonoBehaviour owner;
			public T parent;
			public string targetName;
			public string delegateName;
			public object[] args;

			private bool ConnectWithoutArgument()
			{
				var button = GetButton();
				if (button == null)
				{
					return false;
				}
				bool success = UnityEventActionConnector.Connect(button.onClick, owner, delegateName);
				return success;
			}

			private bool ConnectWithArgument()
			{
				var button = GetButton();
				if (button == null)
				{
					return false;
				}
				bool success = UnityEventActionConnector.Connect(button.onClick, owner, delegateName, this.args);
				return success;
			}

			private Button GetButton()
			{
				Button button = null;
				// With no target name the button is looked up on the parent itself; otherwise it
				// is found by a path under the parent.
				if (targetName == null || targetName == string.Empty)
				{
					button = parent.GetComponent<Button>();
				}
				else
				{
					// Logs the failed path and then throws if the path finds nothing.
					button = ObjectUtil.FindByPath(parent, targetName).GetComponent<Button>();
				}
				if (button == null)
				{
					Debug.LogErrorFormat("Cannot find Button from {0}", parent.name);
				}
				return button;
			}

			public bool Connect()
			{
				// A null args array picks the no-argument connect; an empty params array still
				// goes through the argument path.
				if (args == null)
				{
					return ConnectWithoutArgument();
				}
				else
				{
					return ConnectWithArgument();
				}
			}
		}

		/// <summary>
		/// Connect specified parent's click method.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="targetName">Target name.</param>
		/// <param name="delegateName">Delegate name.</param>
		public void Connect<T>(T parent, string targetName, string delegateName) where T : Transform
		{
			Command<T> c = new Command<T>(){
				owner = owner,
				parent =  parent,
				targetName = targetName,
				delegateName = delegateName,
				args = null
			};
			// The result is discarded; a failed lookup shows only as the logged error.
			c.Connect();
		}

		/// <summary>
		/// Connect specified parent using arguments.
		/// </summary>
		/// <param name="parent">Parent.</param>
		/// <param name="targetName">Target name.</param>
		/// <param name="delegateName">Delegate name.</param>
		/// <param name="args">Arguments.</param>
		public void Connect<T>(T parent, string targetName, string delegateName, params object[] args) where T : Transform
		{
			Command<T> c = new Command<T>(){
				owner = owner,
				parent =  parent,
				targetName = targetName,
				delegateName = delegateName,
				args = args
			};
			c.Connect();
		}
	}

}
