/*
 * Exercises DependencyInjectionKernel with small nested types, building a fresh kernel in each
 * test so no mapping leaks between them. The tests cover four behaviours. A type mapped by
 * AddByTemplatedType is built anew on every Get. An instance bound with AddService is returned as
 * is. An unmapped concrete class is built with its [Inject] properties filled, even private ones.
 * A class marked ISingleton is built once and shared by every interface mapped to it and by its
 * own type.
 */
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Xunit;

namespace Tests
{
    public class DependencyInjectionKernelTests
    {
        public interface IClock { }
        public interface ITimer { }
        public class Clock : IClock { }
        /// <summary>
        /// ISingleton is what makes the kernel keep the single instance checked in the last test.
        /// </summary>
        public class SharedClock : IClock, ITimer, ISingleton { }

        public class Screen
        {
            [Inject]
            IClock Clock { get; set; }

            public IClock ClockSeen { get { return Clock; } }
        }

        [Fact]
        public void MappedTypeIsBuiltEachTimeAndBoundInstanceIsReturned()
        {
            var kernel = new DependencyInjectionKernel();
            kernel.AddByTemplatedType<IClock, Clock>();

            Assert.IsType<Clock>(kernel.Get<IClock>());
            Assert.NotSame(kernel.Get<IClock>(), kernel.Get<IClock>());

            var bound = new Clock();
            // Bound after the type mapping, and Get then returns the bound instance, so a bound
            // service wins over a mapped type.
            kernel.AddService(typeof(IClock), bound);
            Assert.Same(bound, kernel.Get<IClock>());
        }

        [Fact]
        public void UnmappedConcreteClassGetsItsNonPublicInjectProperties()
        {
            var kernel = new DependencyInjectionKernel();
            kernel.AddByTemplatedType<IClock, Clock>();

            var screen = kernel.Get<Screen>();

            Assert.IsType<Clock>(screen.ClockSeen);
        }

        [Fact]
        public void SingletonIsBuiltOnceForEveryInterface()
        {
            var kernel = new DependencyInjectionKernel();
            kernel.AddByTemplatedType<IClock, SharedClock>();
            kernel.AddByTemplatedType<ITimer, SharedClock>();

            var clock = kernel.Get<IClock>();

            Assert.Same(clock, kernel.Get<IClock>());
            Assert.Same(clock, kernel.Get<ITimer>());
            // Asking by the concrete type through GetServiceOrSingleton returns the same instance
            // as the interfaces did.
            Assert.Same(clock, kernel.GetServiceOrSingleton(typeof(SharedClock)));
        }
    }
}
