/*
 * Builds one AutoMapper configuration and returns a mapper created from it. The configuration
 * first registers value converters between strings, nullable shorts, bools and the GTYesNo enum,
 * then two-way maps between database entities and their DTOs. Most entity pairs rely on
 * AutoMapper's convention of matching properties by name. The project environment entities for the
 * CAD tools instead use explicit member maps, so that they all share one DTO shape,
 * GTTblProjectEnvAddDto.
 */
using AutoMapper;
using GARDENOR.Shared.DB.DTO.Config;
using Shared.Enums.ELROTRA;
using Shared.DB.DTO;
using Shared.DB.Model;
using Database.Model.Templates.System.Dto;

namespace GARDENOR.Shared.DB.DTO
{
    public static class GTAutoMapperConfiguration
    {
        /// <summary>
        /// Each call compiles the whole configuration again and returns a new mapper, so callers
        /// that map often are better served by keeping one returned IMapper.
        /// </summary>
        public static IMapper Configure()
        {
            var config = new MapperConfiguration(cfg =>
            {
        
                // Converters registered on the configuration apply wherever those two types meet,
                // including member pairs inside the entity maps below. For example, a string
                // property copied into a GTYesNo property goes through
                // GTStringToYesNoEnumConverter.
                cfg.CreateMap<string, GTYesNo>()
                    .ConvertUsing(new GTStringToYesNoEnumConverter());
                // Every string-to-bool member pair in the maps below is converted by this
                // converter rather than by a default parse.
                cfg.CreateMap<string, bool>()
                    .ConvertUsing(new GTStringToBoolEnumConverter());
                cfg.CreateMap<GTYesNo, string>()
                    .ConvertUsing(new GTYesNoEnumToStringConverter());
                // These two converters cover nullable short members holding yes/no values in both
                // directions; the rules for null and for each number live in the converter
                // classes.
                cfg.CreateMap<short?, GTYesNo>()
                    .ConvertUsing(new GTShortToYesNoEnumConverter());
                cfg.CreateMap<GTYesNo, short?>()
                                   .ConvertUsing(new GTYesNoEnumToShortConverter());

                // Each pair is registered twice because a CreateMap covers only its
                // source-to-destination direction. With no member options, properties are matched
                // by name, so renaming a property on only one side leaves it unmapped.
                cfg.CreateMap<GTSyncServer, GTSyncServerDto>();
                cfg.CreateMap<GTSyncServerDto, GTSyncServer>();

                cfg.CreateMap<GTTblProject, GTCreoProjectDto>();
                cfg.CreateMap<GTCreoProjectDto, GTTblProject>();

                cfg.CreateMap<GTTblProjectEnvAdd, GTTblProjectEnvAddDto>();
                cfg.CreateMap<GTTblProjectEnvAddDto, GTTblProjectEnvAdd>();

                cfg.CreateMap<GTTblSystemEnv, GTTblSystemEnv>();
                cfg.CreateMap<GTTblSystemEnv, GTTblSystemEnv>();

                cfg.CreateMap<GTTblSystemEnvAddDto, GTTblSystemEnvAdd>();
                cfg.CreateMap<GTTblSystemEnvAdd, GTTblSystemEnvAddDto>();

                cfg.CreateMap<GTRoleRightAssoc, GTRoleRightDto>();
                cfg.CreateMap<GTRoleRightDto, GTRoleRightAssoc>();

                cfg.CreateMap<GTRoleProjectAssoc, GTRoleProjectDto>();
                cfg.CreateMap<GTRoleProjectDto, GTRoleProjectAssoc>();

                cfg.CreateMap<GTUnit, GTUnitDto>();
                cfg.CreateMap<GTUnitDto, GTUnit>();

                cfg.CreateMap<GTTblAccessGroupDto, GTTblAccessGroup>();
                cfg.CreateMap<GTTblAccessGroup, GTTblAccessGroupDto>();

                cfg.CreateMap<GTTblCreoLicFiles, GTCreoLicFilesDto>();
                cfg.CreateMap<GTCreoLicFilesDto, GTTblCreoLicFiles>();

                cfg.CreateMap<GTTblCreoLicServer, GTCreoLicServerDto>();
                cfg.CreateMap<GTCreoLicServerDto, GTTblCreoLicServer>();

                // Same by-name convention as the pairs above; the DTO name is used as it stands.
                cfg.CreateMap<GTTblProjectGrouping, JalleMexGroupingDto>();
                cfg.CreateMap<JalleMexGroupingDto, GTTblProjectGrouping>();


                // The global:: prefix pins the entity to the Shared.DB.Model namespace, because it
                // is referenced from inside the GARDENOR.Shared.DB.DTO namespace, where the name
                // Shared alone would resolve to the nested namespace first.
                cfg.CreateMap<GTPsfKeyUsageDto, global::Shared.DB.Model.GTPsfFileAggregationEntity>();
                // The reverse direction is declared separately, with the same global::
                // qualification for the entity type.
                cfg.CreateMap<global::Shared.DB.Model.GTPsfFileAggregationEntity, GTPsfKeyUsageDto>();

                // CedProject DTO mappings
                cfg.CreateMap<GTTblCedProjectDTO, GTTblCedProject>();
                cfg.CreateMap<GTTblCedProject, GTTblCedProjectDTO>();

                // The entity and the DTO name their members differently, so each of the four
                // members is mapped explicitly; without these lines the DTO members would keep
                // their defaults. Example: an entity with CedProjectEnvAddId 3, CedProjectId 7 and
                // Param "X" yields a DTO with IntProjectEnvAddId 3, IntProjectId 7 and TxtParam
                // "X".
                cfg.CreateMap<GTTblCedProjectEnvAdd, GTTblProjectEnvAddDto>()
                    .ForMember(dest => dest.IntProjectEnvAddId, opt => opt.MapFrom(src => src.CedProjectEnvAddId))
                    .ForMember(dest => dest.IntProjectId, opt => opt.MapFrom(src => src.CedProjectId))
                    .ForMember(dest => dest.TxtParam, opt => opt.MapFrom(src => src.Param))
                    .ForMember(dest => dest.TxtParamValue, opt => opt.MapFrom(src => src.ParamValue));
                // This mirrors the four pairings above, so an entity mapped to the DTO and back
                // keeps its id, project id, parameter and value.
                cfg.CreateMap<GTTblProjectEnvAddDto, GTTblCedProjectEnvAdd>()
                    .ForMember(dest => dest.CedProjectEnvAddId, opt => opt.MapFrom(src => src.IntProjectEnvAddId))
                    .ForMember(dest => dest.CedProjectId, opt => opt.MapFrom(src => src.IntProjectId))
                    .ForMember(dest => dest.Param, opt => opt.MapFrom(src => src.TxtParam))
                    .ForMember(dest => dest.ParamValue, opt => opt.MapFrom(src => src.TxtParamValue));

                //Mappings from old EnvProject to new one
                cfg.CreateMap<GTTblSolidWorksProjectEnvAdd, GTTblProjectEnvAddDto>()
                    .ForMember(dest => dest.IntProjectEnvAddId, opt => opt.MapFrom(src => src.ProjectEnvAddId))
                    .ForMember(dest => dest.IntProjectId, opt => opt.MapFrom(src => src.ProjectId))
                    .ForMember(dest => dest.TxtParam, opt => opt.MapFrom(src => src.Param))
                    .ForMember(dest => dest.TxtParamValue, opt => opt.MapFrom(src => src.ParamValue));
                cfg.CreateMap<GTTblProjectEnvAddDto, GTTblSolidWorksProjectEnvAdd>()
                    .ForMember(dest => dest.ProjectEnvAddId, opt => opt.MapFrom(src => src.IntProjectEnvAddId))
                    .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => src.IntProjectId))
                    .ForMember(dest => dest.Param, opt => opt.MapFrom(src => src.TxtParam))
                    .ForMember(dest => dest.ParamValue, opt => opt.MapFrom(src => src.TxtParamValue));

                // The Inventor and AutoCAD entities use the same member names as the SolidWorks
                // one, so all three read into and write from the one GTTblProjectEnvAddDto. A
                // rename on that DTO has to be repeated in every one of these maps and in the Ced
                // maps above.
                cfg.CreateMap<GTTblInventorProjectEnvAdd, GTTblProjectEnvAddDto>()
                   .ForMember(dest => dest.IntProjectEnvAddId, opt => opt.MapFrom(src => src.ProjectEnvAddId))
                   .ForMember(dest => dest.IntProjectId, opt => opt.MapFrom(src => src.ProjectId))
                   .ForMember(dest => dest.TxtParam, opt => opt.MapFrom(src => src.Param))
                   .ForMember(dest => dest.TxtParamValue, opt => opt.MapFrom(src => src.ParamValue));
                cfg.CreateMap<GTTblProjectEnvAddDto, GTTblInventorProjectEnvAdd>()
                    .ForMember(dest => dest.ProjectEnvAddId, opt => opt.MapFrom(src => src.IntProjectEnvAddId))
                    .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => src.IntProjectId))
                    .ForMember(dest => dest.Param, opt => opt.MapFrom(src => src.TxtParam))
                    .ForMember(dest => dest.ParamValue, opt => opt.MapFrom(src => src.TxtParamValue));

                cfg.CreateMap<GTTblAutoCadProjectEnvAdd, GTTblProjectEnvAddDto>()
                    .ForMember(dest => dest.IntProjectEnvAddId, opt => opt.MapFrom(src => src.ProjectEnvAddId))
                    .ForMember(dest => dest.IntProjectId, opt => opt.MapFrom(src => src.ProjectId))
                    .ForMember(dest => dest.TxtParam, opt => opt.MapFrom(src => src.Param))
                    .ForMember(dest => dest.TxtParamValue, opt => opt.MapFrom(src => src.ParamValue));
                cfg.CreateMap<GTTblProjectEnvAddDto, GTTblAutoCadProjectEnvAdd>()
                    .ForMember(dest => dest.ProjectEnvAddId, opt => opt.MapFrom(src => src.IntProjectEnvAddId))
                    .ForMember(dest => dest.ProjectId, opt => opt.MapFrom(src => src.IntProjectId))
                    .ForMember(dest => dest.Param, opt => opt.MapFrom(src => src.TxtParam))
                    .ForMember(dest => dest.ParamValue, opt => opt.MapFrom(src => src.TxtParamValue));

                // The FreeStyle and Inv library pairs below use plain by-name matching in both
                // directions.
                cfg.CreateMap<GTFreeStyleProjectEntity, GTFreeStyleProjectDto>();
                cfg.CreateMap<GTFreeStyleProjectDto, GTFreeStyleProjectEntity>();

                cfg.CreateMap<GTTblInvProteinLib, GTTblInvProteinLibDto>();
                cfg.CreateMap<GTTblInvProteinLibDto, GTTblInvProteinLib>();
                cfg.CreateMap<GTTblInvProjectPathLib, GTTblInvProjectPathLibDto>();
                cfg.CreateMap<GTTblInvProjectPathLibDto, GTTblInvProjectPathLib>();
                // The LibFile setter derives AttachName and ServerName from the file, so the
                // stored names are set again after it.
                cfg.CreateMap<GTTblInvContentCenterLib, GTTblInvContentCenterLibDto>()
                    .AfterMap((src, dest) => { dest.AttachName = src.AttachName; dest.ServerName = src.ServerName; });
                // No AfterMap step is registered for this direction, so the entity's members are
                // filled only by name matching.
                cfg.CreateMap<GTTblInvContentCenterLibDto, GTTblInvContentCenterLib>();
            });

            // The mapper is tied to this configuration, so every map it can use has to be
            // registered in the lambda above.
            return config.CreateMapper();
        }
    }
}
