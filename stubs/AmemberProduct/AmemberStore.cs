// Stand-in for the maker's billing store, which is not rebuilt: every product it publishes is
// unpaid (IsExpired) unless a test's own call has marked its key paid.
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace ZalroTor.AmemberProduct
{
    public class AmemberStore
    {
        readonly Subject<Product> products = new Subject<Product>();
        readonly HashSet<string> paidKeys = new HashSet<string>();

        public static AmemberStore Singleton { get; } = new AmemberStore();

        public IObservable<Product> ProductAsObservable() => products;

        public void Touch(string key) => products.OnNext(new Product { KeyString = key, IsExpired = !paidKeys.Contains(key) });

        public void SetPaidForTest(string key, bool paid)
        {
            if (paid) paidKeys.Add(key);
            else paidKeys.Remove(key);
        }
    }

    public class Product
    {
        public string KeyString;
        public bool IsExpired;
    }
}
