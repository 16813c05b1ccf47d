// Заглушка (stand-in) Devart LinqConnect поверх EF Core: Table<T>, контекст с SubmitChanges и Binary.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Devart.Data.Linq
{
    public class Table<T> : IQueryable<T> where T : class
    {
        private readonly DbSet<T> _set;

        public Table(DbSet<T> set) { _set = set; }

        public void InsertOnSubmit(T entity) => _set.Add(entity);
        public void InsertAllOnSubmit(IEnumerable<T> entities) => _set.AddRange(entities);
        // ещё не записанная сущность просто снимается с записи
        public void DeleteOnSubmit(T entity) => _set.Remove(entity);

        public Type ElementType => typeof(T);
        public Expression Expression => ((IQueryable<T>)_set).Expression;
        public IQueryProvider Provider => ((IQueryable<T>)_set).Provider;
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)_set).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class DataContext : DbContext
    {
        protected DataContext(DbContextOptions options) : base(options) { }

        public void SubmitChanges() => SaveChanges();
    }

    public class Binary
    {
        private readonly byte[] _bytes;

        public Binary(byte[] value) { _bytes = (byte[])value.Clone(); }

        public byte[] ToArray() => (byte[])_bytes.Clone();

        public static implicit operator Binary(byte[] value) => value == null ? null : new Binary(value);
    }
}
