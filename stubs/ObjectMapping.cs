// Stand-in for ABP's Volo.Abp.ObjectMapping and Volo.Abp.AutoMapper (not served): a registered
// IObjectMapper<TSource, TDestination> maps its pair, AutoMapper maps the rest.
using System;
using System.Collections.Generic;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }

    public interface IObjectMapper<in TSource, TDestination>
    {
        TDestination Map(TSource source);
        TDestination Map(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Assembly> Assemblies { get; } = new();
        public bool Validate { get; set; }

        public void AddMaps<TModule>(bool validate = false)
        {
            Assemblies.Add(typeof(TModule).Assembly);
            // One validating assembly makes the whole configuration be checked here, while ABP
            // validates only the profiles added with validate set to true.
            Validate |= validate;
        }
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton<IMapper>(provider =>
            {
                var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
                var configuration = new MapperConfiguration(expression => expression.AddMaps(options.Assemblies));
                if (options.Validate)
                {
                    configuration.AssertConfigurationIsValid();
                }
                return configuration.CreateMapper();
            });
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IServiceProvider ServiceProvider;
        private readonly IMapper Mapper;

        public AutoMapperObjectMapper(IServiceProvider serviceProvider, IMapper mapper)
        {
            ServiceProvider = serviceProvider;
            Mapper = mapper;
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            var mapper = ServiceProvider.GetService<IObjectMapper<TSource, TDestination>>();
            return mapper != null ? mapper.Map(source) : Mapper.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            var mapper = ServiceProvider.GetService<IObjectMapper<TSource, TDestination>>();
            return mapper != null ? mapper.Map(source, destination) : Mapper.Map(source, destination);
        }
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        /// <summary>
        /// TContext is ignored. ABP also registers an IObjectMapper&lt;TContext&gt; for the given
        /// context, which this stub does not do.
        /// </summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddTransient<IObjectMapper, AutoMapperObjectMapper>();
        }
    }
}
