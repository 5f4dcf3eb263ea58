/*
 * Turns attacks and spells into Damage telegrams on the owner's world message queue.
 * ProjectileAttack sends the actor's damage as both normal and tower damage, centred on the owner,
 * with its attack range as radius. Spell centres on the spell's target position instead. The list
 * overloads send one telegram per target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Game.Entities;
using Assets.Game.Towers;
using Assets.Game.Spells;
using Assets.Game.Players;
namespace Assets.Game.Core
{
	class DamageSender
	{
		public DamageSender() {
		}

		public void ProjectileAttack(Actor owner, IList<Entity> targets) {
			for (int i = 0; i < targets.Count; ++i) {
				var target = targets[i];
				ProjectileAttack(owner, target);
			}
		}

        public void ProjectileAttack(Actor owner, Entity target)
		{
			Debug.Assert(owner != null);
            if (null == target) {
                return;
            }

            //NOTE: 타깃이 지워진 뒤에 서버가 늦게 메시지를 보낼 경우를 대비한 예외처리
            if (null == target.Pool) {
                return;
            }

            if (-1 == target.UniqueID) {
                return;
            }

			DispatchMessage(owner, target, owner.transform.position, owner.Damage, owner.Damage, owner.AttackRange);
		}

		private void DispatchMessage(Entity owner, Entity target, Vector3 center, int damage, int towerDamage, float radius) {
			var messageQueue = owner.World.MessageQueue;
			var targetTeam = target.Team;
			var extra = new MessageExtra_Damage {
				center = center,
				damage = damage,
				towerDamage = towerDamage,
				radius = radius,
				targetTeam = targetTeam,
			};
			var ext = new MessageExtension {
				type = owner.EntityType,
				team = owner.Team,
				category = owner.Category,
			};
			// Addressed from the owner's UniqueID to the target's. The extension carries the
			// sender's type, team and category. The extra carries the centre, both damage values,
			// the radius and the target's team as read at send time.
			messageQueue.DispatchMessage(0, owner.UniqueID, target.UniqueID, TelegramType.Damage, ext, extra);

		}

		private void SpellAttack(Spell owner, Entity target, int areaDamage, int towerDamage, float radius) {
			//NOTE: 지역대미지를 입히는 이상 타겟의 위치는 의미가 없다.
			//     (상대편 중앙을 계산해야하는데, 한명의 포지션이 뭐가 가치가 있나?)
			var dispatchPosition = owner.TargetPosition;
			DispatchMessage(owner, target, dispatchPosition, areaDamage, towerDamage, radius);
		}

		private void SpellHeal(Spell owner, Entity target, int areaHeal, int towerHeal, float radius) {
			var dispatchPosition = owner.TargetPosition;
			DispatchMessage(owner, target, dispatchPosition, areaHeal, towerHeal, radius);
		}

		/// <summary>
		/// Zero and negative values take the heal path. Both paths dispatch the same telegram with
		/// the values unchanged, so only the sign tells them apart.
		/// </summary>
		public void Spell(Spell owner, Entity target, int area, int tower, float radius) {
			if (0 < area) {
				SpellAttack(owner, target, area, tower, radius);
			} else {
				SpellHeal(owner, target, area, tower, radius);
			}
		}
		
		public void Spell(Spell owner, IList<Entity> targets, int area, int tower, float radius) {
			for (int i = 0; i < targets.Count; ++i) {
				var target = targets[i];
				Spell(owner, target, area, tower, radius);
			}
		}
	}
}
