/*
 * Return values that report success or failure and carry exceptions instead of throwing them.
 * Result holds a success flag and a sequence of exceptions, and ObjectResult<T> adds a payload.
 * Both constructors are non-public, so instances come only from the static factories, and nothing
 * can change them once built.
 */
using System;
using System.Collections.Generic;

namespace Telravio.Simulator.Update.Common
{
    public class Result
    {
        public bool IsSuccessful { get; }
        public IEnumerable<Exception> Exceptions { get; }

        /// <summary>
        /// Exceptions stays null for successes, and for failures passed a null sequence. Check
        /// IsSuccessful before enumerating it.
        /// </summary>
        protected Result(bool success, IEnumerable<Exception> exceptions = default(IEnumerable<Exception>))
        {
            IsSuccessful = success;
            this.Exceptions = exceptions;
        }

        public static Result Success() { return new Result(true); }
        public static Result Failure(Exception exception) { return new Result(false, new Exception[] { exception }); }
        public static Result Failure(IEnumerable<Exception> exceptions) { return new Result(false, exceptions); }
        /// <summary>
        /// Wraps the text in a plain Exception, so message failures and exception failures are read
        /// the same way.
        /// </summary>
        public static Result Failure(string message) { return new Result(false, new Exception[] { new Exception(message) }); }
    }

    public sealed class ObjectResult<T> : Result
    {
        public T Data { get; }

        ObjectResult(bool success, T data = default(T), IEnumerable<Exception> exceptions = default(IEnumerable<Exception>)) : base(success, exceptions)
        {
            this.Data = data;
        }

        public static ObjectResult<T> Success(T data)
        {
            // Null data is rejected, so a successful result of a reference or nullable type always
            // has non-null Data. For non-nullable value types this check never fires.
            if (data == null) { throw new ArgumentNullException("data"); }

            return new ObjectResult<T>(true, data);
        }

        /// <summary>
        /// The overloads that take data keep partial results on failure. The others leave Data at
        /// default(T).
        /// </summary>
        public static ObjectResult<T> Failure(Exception exception) { return new ObjectResult<T>(false, default(T), new Exception[] { exception }); }
        public static ObjectResult<T> Failure(T data, Exception exception) { return new ObjectResult<T>(false, data, new Exception[] { exception }); }
        public static ObjectResult<T> Failure(IEnumerable<Exception> exceptions) { return new ObjectResult<T>(false, default(T), exceptions); }
        public static ObjectResult<T> Failure(T data, IEnumerable<Exception> exceptions) { return new ObjectResult<T>(false, data, exceptions); }
        public static ObjectResult<T> Failure(string message) { return new ObjectResult<T>(false, default(T), new Exception[] { new Exception(message) }); }
        public static ObjectResult<T> Failure(T data, string message) { return new ObjectResult<T>(false, data, new Exception[] { new Exception(message) }); }
    }
}
