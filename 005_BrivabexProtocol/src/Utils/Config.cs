/*
 * Provides config validation helpers: a base class that keeps time-ordered config segments and
 * finds the one in force at a given time, two exception types, and extension methods that each
 * check one rule. Each extension method throws ValidationException or ValidationNullException when
 * its rule fails and returns nothing on success. ValidateNotNull and the IEnumerable overload of
 * ValidateNotEmpty also call Validate on the configs they check, so validation reaches nested
 * configs. A TimeSegmentConfig must have Validate called once before FindSegment or
 * FindCurrentSegment, because Validate builds the sorted list those lookups read.
 */
#region

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

#endregion

namespace Brivabex.Protocol.Utils {
    /// <summary>
    /// Each segment covers the span from its own StartTime up to the next segment's StartTime, and
    /// the last segment covers everything after its start.
    /// </summary>
    public abstract class TimeSegmentConfig<TSegment> : DataConfig.IConfg where TSegment : class, TimeSegmentConfig<TSegment>.IConfigSegment {
        /// <summary>
        /// This is null until Validate runs, and the null check in Validate makes it run at most
        /// once per instance.
        /// </summary>
        private List<TSegment> m_list;

        /// <summary>
        /// Validate reads this once, so later changes to the source are not seen by FindSegment.
        /// </summary>
        public abstract IEnumerable<TSegment> GetSegments ();

        /// <summary>
        /// A second call throws InvalidOperationException. An override must call this base version,
        /// or m_list stays null and FindSegment fails.
        /// </summary>
        public virtual void Validate () {
            if (m_list != null) {
                throw new InvalidOperationException("Already initialized");
            }

            // m_list is assigned before any segment is validated, so if a segment throws, Validate
            // cannot be retried. OrderBy is stable, so segments with equal StartTime keep
            // GetSegments order, and FindSegment then picks the later one.
            m_list = new List<TSegment>(GetSegments().OrderBy(s => s.StartTime));
            foreach (TSegment item in m_list) {
                item.Validate();
            }
        }

        /// <summary>
        /// Returns the last segment whose StartTime is at or before time. With start times at hours
        /// 10, 20 and 30, a query at hour 25 returns the hour-20 segment and a query at hour 5
        /// returns null. DateTime comparison uses ticks only and ignores Kind. Called before
        /// Validate, LastOrDefault gets a null source and throws ArgumentNullException.
        /// </summary>
        public TSegment FindSegment (DateTime time) {
            return m_list.LastOrDefault(s => s.StartTime <= time);
        }

        public TSegment FindCurrentSegment () {
            // The query time comes from ServerTimeHelper.UtcNow, so StartTime values are compared
            // against that clock.
            return FindSegment(ServerTimeHelper.UtcNow);
        }

        /// <summary>
        /// Extends IConfg so that Validate in the base class can call each segment's own Validate.
        /// </summary>
        public interface IConfigSegment : DataConfig.IConfg {
            DateTime StartTime { get; }
        }
    }

    public class ValidationException : Exception {
        public ValidationException (string message) : base(message) {}

        public ValidationException (string message, Exception innerException) : base(message, innerException) {}
    }

    /// <summary>
    /// The message is paramName followed by fixed text.
    /// </summary>
    public sealed class ValidationNullException : ValidationException {
        public ValidationNullException (string paramName) : base(string.Format("{0} 为空", paramName)) {}

        public ValidationNullException (string paramName, Exception innerException) : base(string.Format("{0} 为空", paramName), innerException) {}
    }

    public static class ValidationExtensions {
        /// <summary>
        /// Null throws with name, or with the IConfg type's full name when name is null. Otherwise
        /// the method calls the config's own Validate, so nested configs are checked as they are
        /// reached.
        /// </summary>
        public static void ValidateNotNull (this DataConfig.IConfg config, string name = null) {
            if (config == null)
                throw new ValidationNullException(name ?? typeof(DataConfig.IConfg).FullName);
            config.Validate();
        }

        /// <summary>
        /// The cast makes overload resolution pick the non-generic version above, which C# prefers
        /// over this generic one, so this method does not call itself. For a value type T the cast
        /// boxes it, and the boxed value is never null.
        /// </summary>
        public static void ValidateNotNull<T> (this T config, string name = null) where T : DataConfig.IConfg {
            ValidateNotNull((DataConfig.IConfg)config, name);
        }

        /// <summary>
        /// Only null and empty fail; a whitespace string passes.
        /// </summary>
        public static void ValidateNotEmpty (this string value, string name = null) {
            if (string.IsNullOrEmpty(value))
                throw new ValidationNullException(name ?? "string");
        }

        /// <summary>
        /// A missing or empty array throws ValidationException, while an array holding a null or
        /// empty element throws ValidationNullException.
        /// </summary>
        public static void ValidateNotEmpty (this string[] array, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationException(string.Format("{0} 不能为空", name ?? "string[]"));
            if (array.Any(s => string.IsNullOrEmpty(s)))
                throw new ValidationNullException(string.Format("{0} 不能为空", name ?? "string[]"));
        }

        public static void ValidateNotEmpty (this int[] array, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationException(string.Format("{0} 不能为空", name ?? "int[]"));
        }

        public static void ValidateNotEmpty (this uint[] array, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationException(string.Format("{0} 不能为空", name ?? "uint[]"));
        }

        /// <summary>
        /// Fails on null or on no elements, then calls Validate on each element in order. The first
        /// element that throws stops the loop.
        /// </summary>
        public static void ValidateNotEmpty<T> (this IEnumerable<T> values, string name = null) where T : class, DataConfig.IConfg {
            if (values == null || !values.Any())
                throw new ValidationException(string.Format("{0} 不能为空", name ?? (typeof(T).Name + "[]")));
            foreach (T value in values) {
                value.Validate();
            }
        }

        /// <summary>
        /// Enum.IsDefined accepts only declared values: for a flags enum with members 1 and 2, the
        /// combined value 3 fails. T must be an enum type, or Enum.IsDefined throws
        /// ArgumentException.
        /// </summary>
        public static void ValidateIsDefined<T> (this T value, string name = null) where T : struct, IConvertible {
            if (!Enum.IsDefined(typeof(T), value))
                throw new ValidationException(string.Format("{0} is not defined in '{1}'", value, typeof(T).Name));
        }

        /// <summary>
        /// Unlike the single-value overload, this also rejects a null or empty array before
        /// checking each element.
        /// </summary>
        public static void ValidateIsDefined<T> (this T[] array, string name = null) where T : struct {
            if (array == null || array.Length == 0)
                throw new ValidationException(string.Format("{0} 不能为空", name ?? "DataConfig.IConfg[]"));
            foreach (T value in array) {
                if (!Enum.IsDefined(typeof(T), value))
                    throw new ValidationException(string.Format("{0} is not defined in '{1}'", value, typeof(T).Name));
            }
        }

        /// <summary>
        /// An empty array fails with ValidationNullException before the length test, so length 0
        /// can never pass. A non-empty array of the wrong size, such as 2 items for length 3,
        /// throws ValidationException.
        /// </summary>
        public static void ValidateLength (this int[] array, int length, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationNullException(name ?? typeof(int[]).FullName);
            if (array.Length != length)
                throw new ValidationException(string.Format("Length of '{0}' must be {1}", name ?? array.GetType().FullName, length));
        }

        public static void ValidateLength (this uint[] array, int length, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationNullException(name ?? typeof(uint[]).FullName);
            if (array.Length != length)
                throw new ValidationException(string.Format("Length of '{0}' must be {1}", name ?? array.GetType().FullName, length));
        }

        public static void ValidateLength (this float[] array, int length, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationNullException(name ?? typeof(float[]).FullName);
            if (array.Length != length)
                throw new ValidationException(string.Format("Length of '{0}' must be {1}", name ?? array.GetType().FullName, length));
        }

        /// <summary>
        /// Besides the length check, each element must be non-null and non-empty; a failing element
        /// throws ValidationNullException.
        /// </summary>
        public static void ValidateLength (this string[] array, int length, string name = null) {
            if (array == null || array.Length == 0)
                throw new ValidationNullException(name ?? "string");
            if (array.Length != length)
                throw new ValidationException(string.Format("Length of '{0}' must be {1}", name ?? array.GetType().FullName, length));
            foreach (var s in array) {
                if (string.IsNullOrEmpty(s))
                    throw new ValidationNullException(name ?? "string");
            }
        }

        public static void ValidateNotZero (this int value, string name = null) {
            if (value == 0)
                throw new ValidationException(string.Format("{0} 不能为 0", name ?? "int"));
        }

        public static void ValidateNotZero (this uint value, string name = null) {
            if (value == 0)
                throw new ValidationException(string.Format("{0} 不能为 0", name ?? "uint"));
        }

        /// <summary>
        /// The comparison is exact: -0f equals 0 and fails, while any tiny nonzero value passes,
        /// and so does NaN, since NaN == 0 is false.
        /// </summary>
        public static void ValidateNotZero (this float value, string name = null) {
            if (value == 0)
                throw new ValidationException(string.Format("{0} 不能为 0", name ?? "float"));
        }

        public static void ValidateGreaterThanZero (this int value, string name = null) {
            if (value <= 0)
                throw new ValidationException(string.Format("{0} 不能为 <= 0", name ?? "int"));
        }

        /// <summary>
        /// NaN passes here because NaN &lt;= 0 is false.
        /// </summary>
        public static void ValidateGreaterThanZero (this float value, string name = null) {
            if (value <= 0)
                throw new ValidationException(string.Format("{0} 不能为 <= 0", name ?? "float"));
        }

        /// <summary>
        /// Null fails, but an empty array passes because the loop never runs. The first element at
        /// or below zero throws.
        /// </summary>
        public static void ValidateGreaterThanZero (this float[] values, string name = null) {
            if (values == null)
                throw new ValidationException(string.Format("{0} 不能为空", name ?? "float[]"));
            for (int i = 0; i < values.Length; ++i) {
                if (values[i] <= 0)
                    throw new ValidationException(string.Format("{0} 不能为 <= 0", name ?? "float"));
            }
        }

        public static void ValidateGreaterThanOrEqualToZero (this int value, string name = null) {
            if (value < 0)
                throw new ValidationException(string.Format("{0} 不能为 < 0", name ?? "int"));
        }

        public static void ValidateGreaterThanOrEqualToZero (this float value, string name = null) {
            if (value < 0)
                throw new ValidationException(string.Format("{0} 不能为 < 0", name ?? "float"));
        }

        /// <summary>
        /// The test is strict: value 3 with minValue 3 throws. With the default minValue of 0 it is
        /// the same test as ValidateGreaterThanZero, but the message also includes the bound and
        /// the value.
        /// </summary>
        public static void ValidateGreaterThan (this int value, int minValue = 0, string name = null) {
            if (value <= minValue)
                throw new ValidationException(string.Format("{0} 不能为 <= {1}: {2}", name ?? "int", minValue, value));
        }

        public static void ValidateGreaterThan (this float value, float minValue = 0f, string name = null) {
            if (value <= minValue)
                throw new ValidationException(string.Format("{0} 不能为 <= {1}: {2}", name ?? "float", minValue, value));
        }

        /// <summary>
        /// The test is inclusive: value 3 with minValue 3 passes, while 2 throws.
        /// </summary>
        public static void ValidateGreaterThanOrEqualTo (this int value, int minValue = 0, string name = null) {
            if (value < minValue)
                throw new ValidationException(string.Format("{0} 不能为 < {1}: {2}", name ?? "int", minValue, value));
        }

        public static void ValidateGreaterThanOrEqualTo (this float value, float minValue = 0f, string name = null) {
            if (value < minValue)
                throw new ValidationException(string.Format("{0} 不能为 < {1}: {2}", name ?? "float", minValue, value));
        }

        public static void ValidateLessThanZero (this int value, string name = null) {
            if (value >= 0)
                throw new ValidationException(string.Format("{0} 不能为 >= 0", name ?? "int"));
        }

        public static void ValidateLessThanZero (this float value, string name = null) {
            if (value >= 0)
                throw new ValidationException(string.Format("{0} 不能为 >= 0", name ?? "float"));
        }

        public static void ValidateLessThanOrEqualToZero (this int value, string name = null) {
            if (value > 0)
                throw new ValidationException(string.Format("{0} 不能为 > 0", name ?? "int"));
        }

        public static void ValidateLessThanOrEqualToZero (this float value, string name = null) {
            if (value > 0)
                throw new ValidationException(string.Format("{0} 不能为 > 0", name ?? "float"));
        }

        /// <summary>
        /// The default maxValue of 0 makes this the same test as ValidateLessThanZero, with the
        /// bound and the value added to the message.
        /// </summary>
        public static void ValidateLessThan (this int value, int maxValue = 0, string name = null) {
            if (value >= maxValue)
                throw new ValidationException(string.Format("{0} 不能为 >= {1}: {2}", name ?? "int", maxValue, value));
        }

        public static void ValidateLessThan (this float value, float maxValue = 0f, string name = null) {
            if (value >= maxValue)
                throw new ValidationException(string.Format("{0} 不能为 >= {1}: {2}", name ?? "float", maxValue, value));
        }

        public static void ValidateLessThanOrEqualTo (this int value, int maxValue = 0, string name = null) {
            if (value > maxValue)
                throw new ValidationException(string.Format("{0} 不能为 > {1}: {2}", name ?? "int", maxValue, value));
        }

        public static void ValidateLessThanOrEqualTo (this float value, float maxValue = 0f, string name = null) {
            if (value > maxValue)
                throw new ValidationException(string.Format("{0} 不能为 > {1}: {2}", name ?? "float", maxValue, value));
        }

        /// <summary>
        /// Both ends are inclusive. The upper bound is tested first, so if min exceeds max, every
        /// value fails: with min 5 and max 1, value 3 throws the upper-bound message and value 0
        /// throws the lower-bound one. NaN fails neither comparison and passes.
        /// </summary>
        public static void ValidateInRange (this float value, float min, float max, string name = null) {
            if (value > max)
                throw new ValidationException(string.Format("{0} 不能为 > {1}", name ?? "float", max));
            if (value < min)
                throw new ValidationException(string.Format("{0} 不能为 < {1}", name ?? "float", min));
        }

        /// <summary>
        /// Require all config elements' Id ordered from 1 in ascending order.
        /// 
        /// (Array like configs SHOULD order their id just like this)
        /// </summary>
        public static void ValidateIdInOrder<T> (this IEnumerable<T> values, string name = null) where T : DataConfig.IConfigElement<uint> {
            // With Ids 1, 2, 4, the third element throws and reports 4 against the expected 3. An
            // empty sequence passes, a null sequence makes foreach throw NullReferenceException,
            // and the elements themselves are not validated.
            uint expectedId = 1;
            foreach (T value in values) {
                if (value.Id != expectedId)
                    throw new ValidationException(string.Format("{0} Id 不匹配: {1} vs {2}", name ?? typeof(T).ToString(), value.Id, expectedId));
                expectedId++;
            }
        }
    }
}
