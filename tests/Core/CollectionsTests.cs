/*
 * Tests the collection types: the untyped bucket, the keyed bucket, locking, collections that keep
 * parent links on their children, and the collection that sorts items by an Order value. Small
 * nested subclasses fill in the abstract key and parent hooks. Each test checks both the stored
 * contents and the events or exceptions raised along the way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RensaRio.Collections;
using Xunit;

namespace RensaRio.Tests.Core
{
    public class CollectionsTests
    {
        /// <summary>
        /// One item type serves every collection: Key feeds keyed lookups, Parent is set by the
        /// parent hooks, and setting Order raises OrderChanged so an ordered collection can sort
        /// again.
        /// </summary>
        private class Item : IKeyedCollectionItem<string>, IOrderable
        {
            private int order;
            public string Key;
            public object Parent;
            public Item(string key, int order = 0) { Key = key; this.order = order; }
            public string GetKeyedCollectionKey() { return Key; }
            public int Order
            {
                get { return order; }
                set { order = value; OrderChanged?.Invoke(this, EventArgs.Empty); }
            }
            public event EventHandler<EventArgs> OrderChanged;
        }

        /// <summary>
        /// Makes the protected Locked flag settable so a test can turn it on and off.
        /// </summary>
        private class LockedBucket : KeyedBucket<string, Item>
        {
            public void Lock(bool value) { Locked = value; }
        }

        private class Children : ParentChildCollection<object, Item>
        {
            public Children(object parent) : base(parent) { }
            protected override void SetParent(Item child, object parent) { child.Parent = parent; }
            protected override object GetParent(Item child) { return child.Parent; }
        }

        private class KeyedChildren : KeyedChildCollection<string, object, Item>
        {
            public KeyedChildren(object parent) : base(parent) { }
            protected override string GetKeyForItem(Item item) { return item.Key; }
            /// <summary>
            /// Finds the child in this collection by key and returns that child's parent link.
            /// </summary>
            protected override object GetParent(string key) { return this[key].Parent; }
            protected override object GetParent(Item child) { return child.Parent; }
            protected override void SetParent(Item child, object parent) { child.Parent = parent; }
        }

        [Fact]
        public void BucketStoresByKeyAndByTypeAndReplacesOnlyWhenAsked()
        {
            Bucket bucket = new Bucket();
            bucket.SetValue("answer", 42);
            bucket.SetValue(new Uri("http://localhost/"));

            Assert.Equal(42, bucket.GetValue("answer"));
            Assert.Null(bucket.GetValue("missing"));
            Assert.Equal("localhost", bucket.GetValue<Uri>().Host);
            // The typed getter returns null instead of throwing when the stored value is an int
            // and a string is asked for.
            Assert.Null(bucket.GetValue<string>("answer"));
            // Setting a key that already exists throws unless the third argument asks for
            // replacement.
            Assert.Throws<ArgumentException>(() => bucket.SetValue("answer", 43));
            bucket.SetValue("answer", 43, true);
            Assert.Equal(43, bucket.GetValue("answer"));
        }

        [Fact]
        public void KeyedBucketRaisesEventsAndRefusesDuplicatesUnlessReplacing()
        {
            KeyedBucket<string, Item> bucket = new KeyedBucket<string, Item>();
            List<string> log = new List<string>();
            bucket.ValueAdded += v => log.Add("+" + v.Key);
            bucket.ValueRemoved += v => log.Add("-" + v.Key);
            Assert.Null(bucket.GetValue("a"));

            Item first = new Item("a");
            Item second = new Item("a");
            bucket.SetValue(first);
            Assert.Throws<ArgumentException>(() => bucket.SetValue(second));
            bucket.SetValue(second, true);

            Assert.Same(second, bucket.GetValue<Item>("a"));
            // A replacement is logged as the old value being removed and then the new value being
            // added.
            Assert.Equal(new[] { "+a", "-a", "+a" }, log);
        }

        [Fact]
        public void LockedCollectionRefusesEveryChange()
        {
            LockedBucket bucket = new LockedBucket();
            bucket.SetValue(new Item("a"));
            bucket.Lock(true);

            // With Locked set, add, remove, indexer assignment and clear all throw, and the stored
            // item can still be read.
            Assert.Throws<InvalidOperationException>(() => bucket.Add(new Item("b")));
            Assert.Throws<InvalidOperationException>(() => bucket.Remove("a"));
            Assert.Throws<InvalidOperationException>(() => bucket[0] = new Item("c"));
            Assert.Throws<InvalidOperationException>(() => bucket.Clear());
            Assert.Equal("a", bucket["a"].Key);

            bucket.Lock(false);
            bucket.Clear();
            Assert.Empty(bucket);
        }

        [Fact]
        public void ParentChildCollectionKeepsParentLinks()
        {
            object parent = new object();
            Children children = new Children(parent);
            Item a = new Item("a"), b = new Item("b"), c = new Item("c");
            List<string> log = new List<string>();
            children.ChildAdded += (p, child) => log.Add("+" + child.Key);
            children.ChildRemoved += (p, child) => log.Add("-" + child.Key);

            children.Add(a);
            children.Add(b);
            Assert.Same(parent, a.Parent);
            // An item that already belongs to one parent cannot be added to another collection.
            Assert.Throws<InvalidOperationException>(() => new Children(new object()).Add(a));
            Assert.Throws<ArgumentNullException>(() => children.Add(null));

            // Replacing a child by index clears the old child's parent and sets the new child's
            // parent.
            children[0] = c;
            Assert.Null(a.Parent);
            Assert.Same(parent, c.Parent);

            children.Remove(b);
            Assert.Null(b.Parent);
            children.Clear();
            Assert.Null(c.Parent);
            // The log holds only the two adds and the one explicit removal: replacing by index and
            // calling Clear change the parent links here without raising ChildAdded or
            // ChildRemoved.
            Assert.Equal(new[] { "+a", "+b", "-b" }, log);
        }

        [Fact]
        public void KeyedChildCollectionKeepsParentLinks()
        {
            object parent = new object();
            KeyedChildren children = new KeyedChildren(parent);
            Item a = new Item("a"), b = new Item("b"), c = new Item("c");

            children.Add(a);
            children.Add(b);
            Assert.Same(parent, children["a"].Parent);
            // Even a collection whose parent is null refuses an item that already has a parent.
            Assert.Throws<InvalidOperationException>(() => new KeyedChildren(null).Add(a));

            children[0] = c;
            Assert.Null(a.Parent);
            Assert.Same(c, children["c"]);

            children.Remove("b");
            Assert.Null(b.Parent);
            children.Clear();
            Assert.Null(c.Parent);
        }

        [Fact]
        public void OrderableCollectionSortsStablyAndReSortsOnOrderChange()
        {
            OrderableCollection<Item> items = new OrderableCollection<Item>();
            Item a = new Item("a", 2), b = new Item("b", 1), c = new Item("c", 2), d = new Item("d", 1);
            items.Add(a);
            items.Add(b);
            items.Add(c);
            items.Add(d);
            // Items sort by Order and keep their insertion order among equal values: b and d
            // (order 1) come before a and c (order 2), each pair in the order it was added.
            Assert.Equal("bdac", string.Concat(items.OrderedItems.Select(i => i.Key)));
            // Adding the same instance a second time throws.
            Assert.Throws<ArgumentException>(() => items.Add(a));

            b.Order = 2;
            // Setting b's Order to 2 sorts the list again at once; b now ties with a and c and is
            // placed after them.
            Assert.Equal("dacb", string.Concat(items.OrderedItems.Select(i => i.Key)));

            items.Remove(a);
            a.Order = 0;
            // Once a has been removed, changing its Order leaves the remaining sequence as it was.
            Assert.Equal("dcb", string.Concat(items.OrderedItems.Select(i => i.Key)));
            // Assigning by index throws NotSupportedException; an item's position comes from Order
            // alone.
            Assert.Throws<NotSupportedException>(() => items[0] = a);
        }
    }
}
