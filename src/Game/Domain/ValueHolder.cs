/*
 * Immutable wrapper around one value, built through Of; Empty reports whether that value is null.
 */
namespace Game.Domain
{
	public class ValueHolder<T>
	{
		private T obj;
		
		public static ValueHolder<T> Of(T obj)
		{
			return new ValueHolder<T>(obj);
		}

		private ValueHolder(T obj)
		{
			this.obj = obj;
		}

		public T Get()
		{
			return obj;
		}
		
		public bool Empty()
		{
			return obj == null;
		}
	}
}
