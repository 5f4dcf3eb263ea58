/*
 * Indexes entities of chosen categories in a quad tree so that circle queries on the x-y plane
 * test only nearby candidates. Rebuild clears the tree and reinserts each matching entity as a
 * square box sized by its collider radius around its position. SearchCircleArea first gathers
 * entities whose boxes overlap the query square, then keeps those whose centre lies strictly
 * inside the circle. The result lists are reused fields, so each search overwrites the list
 * returned by the previous one.
 */
using System.Collections.Generic;
using Assets.QuaneRio.MathLib;
using Assets.Game.Core;
using QuadTree;
using UnityEngine;

namespace Assets.Game.Entities
{
    public class EntityQuadTree
    {
        private readonly EntityCategory[] categories;
        private List<Entity> coarseSearchResults = new List<Entity>();
        private List<Entity> narrowSearchResults = new List<Entity>();
        private List<Entity> searchResults = new List<Entity>();

        public EntityQuadTree(EntityCategory[] categories)
        {
            this.categories = categories;

            // Game Map Size
            float mapSizeXHalf = 64;
            float mapSizeYHalf = 64;
            // The tree spans x and y from -64 to 64, a 128-unit square centred on the origin.
            Tree = new QuadTree<Entity>(4, -mapSizeXHalf, -mapSizeYHalf, mapSizeXHalf * 2, mapSizeYHalf * 2);
        }

        public QuadTree<Entity> Tree { get; private set; }

        public void Rebuild(IList<Entity> entities)
        {
            Tree.Clear();
            for (int i = 0; i < entities.Count; i++)
            {
                Entity entity = entities[i];

                bool valid = false;
                // An entity is kept if its category equals any entry in categories. All other
                // entities are left out of the tree.
                foreach (var category in categories)
                {
                    if (category == entity.Category)
                    {
                        valid = true;
                    }
                }

                if (!valid)
                {
                    continue;
                }

                float colliderRadius = entity.PhysicsComponent.ColliderRadius;
                Debug.Assert(colliderRadius > 0f, "반지름 0은 쿼드트리에서 위험요소");

                Vector3 pos = entity.Transform.position;

                // For example, position (10,5) with radius 1 gives the box from (9,4) to (11,6).
                Quad quad = new Quad(
                    pos.x - colliderRadius,
                    pos.y - colliderRadius,
                    pos.x + colliderRadius,
                    pos.y + colliderRadius
                    );

                Tree.Insert(entity, quad);
            }
        }

        public IList<Entity> SearchCircleArea(Vector3 pos, float radius)
        {
            float r = (float)radius;
            Quad quad = new Quad(
                pos.x - r,
                pos.y - r,
                pos.x + r,
                pos.y + r
                );

            narrowSearchResults.Clear();
            coarseSearchResults.Clear();
            searchResults.Clear();

            // 무적권 성기게 찾는 실행이 필요함.
            Tree.SearchArea(ref quad, ref coarseSearchResults);

            // shallow copy (nflag방식으로 안하려는 이유) : 탐색 조건이 매우 광범위하기 때문에 널널하게 find를 하기 때문에
            // 만약 getter를 사용한다면 매우 많이 컨테이너들을 카피할 위험이 있다.
            for (int i = 0; i < coarseSearchResults.Count; i++)
            {
                var result = coarseSearchResults[i];
                narrowSearchResults.Add(result);
            }

            for (int i = 0; i < narrowSearchResults.Count; i++)
            {
                Entity entity = narrowSearchResults[i];
                var pos2 = entity.transform.position;
                var v2_1 = pos2.ConvertVec3ToVec2();
                var v2_2 = pos.ConvertVec3ToVec2();
                var diff = v2_1 - v2_2;
                // Squared distances are compared to avoid a square root. With radius 3, an offset
                // of (2,2) gives 8 < 9 and is kept, while (3,0) gives 9 and is dropped. Only the
                // entity's centre counts here, not its collider radius.
                var dist = diff.sqrMagnitude;
                var r2 = radius * radius;
                if (r2 > dist)
                {
                    searchResults.Add(entity);
                }
            }

            // The same list instance is returned on every call and is cleared by the next search.
            return searchResults;
        }
    }
}
