/*
 * An item component that stays in a TreasureIdleSnapshot state from initialization, with
 * RefreshTime taken from the entity settings' EndTime. On the server, once Simulator.Time passes
 * RefreshTime, it applies a refresh event and removes its entity. It then asks the owning
 * SceneElement's TreasureSpawner for one new treasure. Opening picks a pickable item by the
 * opener's weights, creates that item, applies TreasureOpenedEvent and removes the treasure. Event
 * handling then raises OnTreasureOpened on both the treasure and the opener.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using Random = Brivabex.Protocol.Battle.Random;

namespace Brivabex.Protocol.Battle
{
	/// <summary>
	/// 锡纸包
	/// </summary>
	public sealed class Treasure : ItemComponent
	{
		public delegate void TreasureEventHandler(Treasure sender);

		public delegate void TreasureOpenedEventHandler(Treasure sender, TreasureOperator opener, PickableItem item);

		public event TreasureOpenedEventHandler OnTreasureOpened;

		public event TreasureEventHandler OnRefreshed;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			State = new TreasureIdleSnapshot
			{
				RefreshTime = ((ItemSettings) Entity.Settings).EndTime.Value
			};
			IsUpdateEnabled = true;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (!IsServer)
			{
				return; //只有在服务端才执行逻辑
			}

			switch (State)
			{
				case TreasureIdleSnapshot x:
					// The comparison is strict, so the refresh happens on the first update after
					// RefreshTime, not at it.
					if (Simulator.Time > x.RefreshTime)
					{
						//刷新
						ApplyTreasureRefreshEvent();
						//销毁
						ApplyRemovedEvent();
						//再生成一个新的宝箱
						((SceneElement) Owner).TreasureSpawner.ApplyTreasureCreatedEvents(1, false);
					}

					break;
			}
		}

		protected override void OnEventApplied(Event.IArgs args)
		{
			base.OnEventApplied(args);
			// Opened and refresh notifications are raised only while State is still a
			// TreasureIdleSnapshot.
			switch (State)
			{
				case TreasureIdleSnapshot snapshot:
					//服务端和客户端都需要处理
					switch (args)
					{
				       case TreasureOpenedEvent e:
							var opener = Scene.FindEntity<Character, TreasureOperator>(e.OpenerEntityId);
							var pickableItem = Scene.FindEntity<Item, PickableItem>(e.PickableItemEntityId);
							OnTreasureOpened?.Invoke(this, opener, pickableItem);
							// opener is used without a null check, so OpenerEntityId must resolve
							// to a Character with a TreasureOperator.
							opener.OnTreasureOpened?.Invoke(opener, this, pickableItem);
							break;
						case TreasureRefreshEvent e:
							OnRefreshed?.Invoke(this);
							break;
					}

					break;
			}
		}

		/// <summary>
		/// 应用宝箱打开事件
		/// </summary>
		/// <param name="treasureOperator">开启者</param>
		internal void ApplyTreasureOpenedEvent(TreasureOperator treasureOperator)
		{
			//选择一个道具模板
			var pickableItemTemplate = (PickableItemTemplate) DataConfig.Items.FindElement(Template.ChoicePickableItem(Random, treasureOperator.FindPickableItemWeight(Template)));
			//先创建新的道具实体
			var settings = new ItemSettings
			{
				TemplateId = pickableItemTemplate.Id,
                Position = new Vector2D(-1000, -1000), //远离原始坐标，做隐藏操作（表现上），防闪现
				RotationAngle = 0f,
				OwnerEntityId = treasureOperator.Entity.Id, //将OwnerEntityId设为开启者，以便自动寻路到打开的宝箱
			};
			// The item's created event goes first, because the TreasureOpenedEvent handler and the
			// lookup at the end both find the item by this entity id.
			var pickableItemCreatedEvent = Scene.CreateEntityCreatedEvent(settings);
			Scene.ApplyEvent(pickableItemCreatedEvent);

			//马上销毁该宝箱
			ApplyEvent(new TreasureOpenedEvent
			{
				TreasureEntityId = Entity.Id,
				OpenerEntityId = treasureOperator.Character.Id,
				PickableItemEntityId = pickableItemCreatedEvent.EntityId
			});
			ApplyRemovedEvent();

			//拾起奶酪会自动终止对宝箱的打开行为
			//现在有一个问题，就是把奶酪送到奶酪洞的过程中无法打开宝箱，原因和上面的类似，为了避免这样的问题，解决方法就是检查奶酪洞，如果正在
			//投掷奶酪进入奶酪洞，则不终止
			if (pickableItemTemplate.IsHoldable && treasureOperator.CheeseTransporter?.CanAbortTransportCheese() == true)
				treasureOperator.CheeseTransporter.ApplyTransportAbortedEvent(treasureOperator.Character);

			// The new item is looked up by the id it got at creation and passed to the opener's
			// ItemPicker.
			var pickableItem = Scene.FindEntity<Item, PickableItem>(pickableItemCreatedEvent.EntityId);
            treasureOperator.ItemPicker.OnPickableItemUsed(pickableItem);
		}

		/// <summary>
		/// 应用宝箱刷新事件
		/// </summary>
		private void ApplyTreasureRefreshEvent()
        {
			ApplyEvent(new TreasureRefreshEvent());
        }

		/// <summary>
		/// 应用销毁事件
		/// </summary>
		private void ApplyRemovedEvent()
        {
			Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

		/// <summary>
		/// 是否可以被打开
		/// </summary>
		/// <returns>true：可以；false：不可以</returns>
		internal bool CanBeOpened()
		{
			// A treasure can be opened only while its state is a TreasureIdleSnapshot.
			return IsIdle;
		}

		#region 属性

		/// <summary>
		/// 空闲中
		/// </summary>
		public bool IsIdle => State is TreasureIdleSnapshot;

		/// <summary>
		/// 剩余时间（毫秒）
		/// </summary>
		public uint RemainingTime => MathUtils.SafeSub(((TreasureIdleSnapshot) State).RefreshTime, Simulator.Time);

		/// <summary>
		/// 模板
		/// </summary>
		public new TreasureTemplate Template => (TreasureTemplate) ItemTemplate;

		#endregion
	}
}
