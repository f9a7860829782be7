using System;
using System.Collections.Generic;
using ObjectPool;
using SimonGenerator;
using TelraTia.BelnoTra.Layouts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's frame loop is one static world, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The small libraries the game builds on: type-safe string ids, the bounded queue, the Simon pattern
// generator, the object pool and the BelnoTra layout groups.
public class FoundationTests
{
    [Fact]
    public void TypeSafeEnumValuesAreTheirFieldNamesAndConvertFromStrings()
    {
        Assert.Equal("VEHICULE_MODE", (string)eCharacterStateId.VEHICULE_MODE);
        eCharacterStateId fromString = "SPECIAL_MODE";
        // Assert.Same expects the string conversion to return the very instance held in the static
        // field, not an equal copy.
        Assert.Same(eCharacterStateId.SPECIAL_MODE, fromString);
        // A name with no matching field is expected to throw InvalidCastException rather than
        // yield null.
        Assert.Throws<InvalidCastException>(() => { eCharacterStateId unknown = "FLYING_MODE"; });
    }

    [Fact]
    public void FixedSizedQueueDropsTheOldestBeyondItsLimit()
    {
        // Capacity 3: enqueuing 1 to 5 pushes out 1 and then 2.
        FixedSizedQueue<int> queue = new FixedSizedQueue<int>(3);
        for (int i = 1; i <= 5; i++)
        {
            queue.Enqueue(i);
        }

        Assert.Equal(new[] { 3, 4, 5 }, queue.ToArray());
        // Dequeue takes the oldest value still kept, which is 3, not the dropped 1.
        Assert.Equal(3, queue.Dequeue());
    }

    [Fact]
    public void SimonPatternsGrowByOneKeepingThePreviousSymbols()
    {
        SimonPatternGenerator generator = new SimonPatternGenerator(4, 3, 3f);
        Pattern first = generator.GetNext();
        Pattern second = generator.GetNext();

        Assert.Equal(3, first.Length);
        // The first symbol of the three-symbol pattern is expected to appear at 1 s.
        Assert.Equal(1f, first[0].RevealTime, 4);
        Assert.Equal(4, second.Length);
        // 3 s plus 1/(3 + 1) shared over 4 symbols.
        Assert.Equal(3.25f, second.Duration, 4);
        int[] symbols = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Assert.InRange(second[i].Symbol, 0, 3);
            symbols[i] = second[i].Symbol;
        }
        // Index 2 is the last symbol of the first pattern, and it must stay in the same place in
        // the longer pattern.
        Assert.Equal(first[2].Symbol, second[2].Symbol);
        Assert.True(generator.ComparePattern(second, symbols));
        // Adding one and wrapping mod 4 always gives a different symbol in the 0–3 range, for
        // example 3 becomes 0, so the match must fail.
        symbols[3] = (symbols[3] + 1) % 4;
        Assert.False(generator.ComparePattern(second, symbols));
        // An input of the wrong length fails, even though its zeros could match the first symbols.
        Assert.False(generator.ComparePattern(second, new int[3]));
    }

    [Fact]
    public void PoolHandsOutGrowsRecyclesInOrderAndRefusesForeignObjects()
    {
        EngineLoop.Reset();
        GameObject template = new GameObject("Gem", typeof(PooledGem));
        Transform container = new GameObject("Gems").transform;
        // The pool starts with 2 objects, so the third Aquire has to grow it to 3.
        Pool<PooledGem> pool = new Pool<PooledGem>(2, template, container);
        Assert.Equal(2, pool.Size);

        PooledGem first = pool.Aquire();
        PooledGem second = pool.Aquire();
        PooledGem third = pool.Aquire();
        Assert.Equal(3, pool.Size);
        Assert.NotSame(first, second);
        Assert.NotSame(second, third);
        // A handed-out object is detached from the container, and OnAllocate has run exactly once
        // on it.
        Assert.Null(third.transform.parent);
        Assert.Equal(1, third.Allocations);

        first.transform.position = new Vector3(5f, 5f, 0f);
        // Recycling reparents the object to the container, zeroes its local position and calls
        // OnDeallocate. The next Aquire then returns that object first.
        pool.Recycle(first);
        Assert.Same(container, first.transform.parent);
        Assert.Equal(Vector3.zero, first.transform.localPosition);
        Assert.Equal(1, first.Deallocations);
        Assert.Same(first, pool.Aquire());

        // This pool shares the template and container, yet the first pool still rejects its
        // objects.
        Pool<PooledGem> other = new Pool<PooledGem>(1, template, container);
        PooledGem foreign = other.Aquire();
        Assert.Throws<InvalidOperationException>(() => pool.Recycle(foreign));

        pool.Destroy();
        Assert.Throws<InvalidOperationException>(() => pool.Aquire());
    }

    [Fact]
    public void FlowLayoutWrapsChildrenIntoRows()
    {
        EngineLoop.Reset();
        RectTransform group = Rect("Flow", null, new Vector2(250f, 200f));
        group.gameObject.SetActive(false);
        FlowLayoutGroup flow = group.gameObject.AddComponent<FlowLayoutGroup>();
        // x is the gap between items in a row, and y is the gap between rows.
        Scenes.Set(flow, "m_Spacing", new Vector2(10f, 5f));
        RectTransform[] children = new RectTransform[3];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = Rect("Item" + i, group, Vector2.zero);
            LayoutElement element = children[i].gameObject.AddComponent<LayoutElement>();
            element.preferredWidth = 100f;
            element.preferredHeight = 40f;
        }
        group.gameObject.SetActive(true);

        // The canvas lays out the dirty group at the end of the frame.
        EngineLoop.Run(1);

        // Two 100-wide children and a 10 gap fit in 250; the third starts a row 40 + 5 lower.
        Assert.Equal(new Vector2(50f, -20f), children[0].anchoredPosition);
        // Anchored positions are centres: 100 + 10 + 50 = 160, and half of the 40 height gives
        // −20.
        Assert.Equal(new Vector2(160f, -20f), children[1].anchoredPosition);
        // −(40 + 5 + 20) = −65 for the centre of the second row.
        Assert.Equal(new Vector2(50f, -65f), children[2].anchoredPosition);
        Assert.Equal(new Vector2(100f, 40f), children[2].rect.size);
    }

    [Fact]
    public void SplitLayoutSharesTheParentWidthByRatioAndGivesItAllToTheOnlyActiveSide()
    {
        EngineLoop.Reset();
        RectTransform parent = Rect("Panel", null, new Vector2(400f, 300f));
        RectTransform split = Rect("Split", parent, new Vector2(400f, 100f));
        split.gameObject.SetActive(false);
        LayoutElement element = split.gameObject.AddComponent<LayoutElement>();
        SplitLayoutGroup group = split.gameObject.AddComponent<SplitLayoutGroup>();
        RectTransform left = Rect("Left", split, Vector2.zero);
        RectTransform right = Rect("Right", split, Vector2.zero);
        List<RectTransform> leftChildren = new List<RectTransform> { Rect("Picture", left, Vector2.zero) };
        List<RectTransform> rightChildren = new List<RectTransform> { Rect("Title", right, Vector2.zero), Rect("Text", right, Vector2.zero) };
        Scenes.Set(group, "m_Spacing", 20f);
        Scenes.Set(group, "m_DefaultInverseRatio", 0.5f);
        Scenes.Set(group, "m_ParentRectTransform", parent);
        Scenes.Set(group, "m_LeftTransform", left);
        Scenes.Set(group, "m_RightTransform", right);
        Scenes.Set(group, "m_LeftChildren", leftChildren);
        Scenes.Set(group, "m_RightChildren", rightChildren);
        split.gameObject.SetActive(true);

        EngineLoop.Run(1);

        // (400 - 20) * 0.75 = 285 wide, half as high; the right side gets the other 95.
        Assert.Equal(new Vector2(285f, 142.5f), left.rect.size);
        Assert.Equal(new Vector2(95f, 142.5f), right.rect.size);
        // The group writes its computed height into the LayoutElement, so the parent's layout can
        // size it.
        Assert.Equal(142.5f, element.preferredHeight);

        leftChildren[0].gameObject.SetActive(false);
        rightChildren[1].gameObject.SetActive(false);
        // This rebuilds straight away instead of waiting for the end-of-frame pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(split);

        // Left empty, one of two right children active: the ratio becomes 1/2 * 1/2, so 95 * 0.5
        // high, and the right side takes the whole 400.
        Assert.Equal(new Vector2(0f, 47.5f), left.rect.size);
        Assert.Equal(new Vector2(400f, 47.5f), right.rect.size);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps local values. sizeDelta is set after
    /// parenting, and a null parent leaves the object at the root.
    /// </summary>
    private static RectTransform Rect(string name, RectTransform parent, Vector2 size)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        if (parent != null)
        {
            rect.SetParent(parent, false);
        }
        rect.sizeDelta = size;
        return rect;
    }

    /// <summary>
    /// Counts the pool's callbacks so the test can check that each hand-out and each recycle
    /// triggers exactly one of them. Destroy removes the whole GameObject.
    /// </summary>
    private class PooledGem : MonoBehaviour, IPoolable
    {
        public int Allocations;
        public int Deallocations;

        public void Init(AbstractPool pool)
        {
        }

        public void OnAllocate()
        {
            Allocations++;
        }

        public void OnDeallocate()
        {
            Deallocations++;
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}
