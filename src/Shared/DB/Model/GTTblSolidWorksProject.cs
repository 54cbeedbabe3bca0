/*
 * Maps one row of the TblSolidWorksProject table onto an IGTSwxProject by holding a single
 * GTSwxProjectAspect and passing every property get and set straight to it, so the entity keeps no
 * other state of its own. The constructor creates and initializes that aspect before anything else
 * can run, and every accessor depends on it. The table, column and key attributes give a mapper
 * the database names; properties without a Column attribute keep their own names. Equality and
 * hashing use ProjectId alone, and cloning is handed to the aspect.
 */
using App_SolidWorks.DApp.SolidWorks.Enums;
using Database.Model.Templates.System;
using Shared.Enums.ELROTRA;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Shared.DB.Model
{
    [Table("TblSolidWorksProject")]
    public sealed class GTTblSolidWorksProject : IGTSwxProject
    {
        /// <summary>
        /// Sole store for all project data below; it is assigned in the constructor, and each
        /// property reads and writes through it.
        /// </summary>
        [NonSerialized]
        private GTSwxProjectAspect aspSwxProject;

        #region ### Project ###
        /// <summary>
        /// wenn versteckt
        /// </summary>
        [Column("Hidden")]
        public GTYesNo IsHidden
        {
            // Values pass to the aspect unchanged, with no check or conversion here; the mapped
            // column is Hidden, not IsHidden.
            get { return aspSwxProject.IsHidden; }
            set { aspSwxProject.IsHidden = value; }
        }
        /// <summary>
        /// wenn locked
        /// </summary>
        [Column("Locked")]
        public GTYesNo IsLocked
        {
            // Same pass-through as IsHidden, mapped to the column Locked.
            get { return aspSwxProject.IsLocked; }
            set { aspSwxProject.IsLocked = value; }
        }
        /// <summary>
        /// ProjectId is the primary key, stored in the column Id; Equals and GetHashCode below rely
        /// on it and on nothing else.
        /// </summary>
        [Column("Id")]
        [Key]
        public long ProjectId
        {
            get { return aspSwxProject.ProjectId; }
            set { aspSwxProject.ProjectId = value; }
        }
        [Column("Name")]
        public string ProjectName
        {
            // Stored in the column Name; the name is not checked for null or emptiness here.
            get { return aspSwxProject.ProjectName; }
            set { aspSwxProject.ProjectName = value; }
        }
        /// <summary>
        /// equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // The type test rejects null and accepts any IGTSwxProject implementation, not only
            // this entity class.
            if (!(obj is IGTSwxProject)) return false;
            IGTSwxProject compareTo = ((IGTSwxProject)obj);
            // Only the ids are compared: two projects with ProjectId 7 are equal even if their
            // names, directories or versions differ.
            return (ProjectId == compareTo.ProjectId);
        } /* end Equals */
        /// <summary>
        /// gethashcode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same single value that Equals compares, so equal objects share a hash;
            // changing ProjectId while the object is a key in a hashed set or dictionary would
            // leave it under its old hash.
            return (ProjectId.GetHashCode());
        } /* end GetHashCode */
        #endregion

        public GTTblSolidWorksProject()
        {
            // The aspect must exist before the object is returned, because every property
            // dereferences it.
            aspSwxProject = new GTSwxProjectAspect();
            // Runs once per instance, right after the aspect is created and before a caller or
            // mapper can set any property.
            aspSwxProject.RuntimeInitializeInstance();
        }

        #region ### IGTSwxProject-Def ###
        /// <summary>
        /// dress up information
        /// </summary>
        public string ProjectImage
        {
            get
            {
                return aspSwxProject.ProjectImage;
            } /* end get */
            
            set
            {
                aspSwxProject.ProjectImage = value;
            }
            
        }

        /// <summary>
        /// Pdm, UseGroups and the other GTYesNo flags are stored exactly as given; this class
        /// supplies no defaults of its own.
        /// </summary>
        public GTYesNo Pdm
        {
            get
            {
                return aspSwxProject.Pdm;
            } /* end get */
            
            set
            {
                aspSwxProject.Pdm = value;
            }
            
        }
        /// <summary>
        /// Projektdir
        /// </summary>
        public string ProjectDir
        {
            get
            {
                return aspSwxProject.ProjectDir;
            } /* end get */
            
            set
            {
                aspSwxProject.ProjectDir = value;
            }
            
        }

        /// <summary>
        /// No range check is made on the sort position; any int is accepted.
        /// </summary>
        public int SortPos
        {
            get
            {
                return aspSwxProject.SortPos;
            } /* end get */
            
            set
            {
                aspSwxProject.SortPos = value;
            }
            
        }
        /// <summary>
        /// Zeigt an, ob Gruppen zu verwenden sind
        /// </summary>
        public GTYesNo UseGroups
        {
            get
            {
                return aspSwxProject.UseGroups;
            } /* end get */
            
            set
            {
                aspSwxProject.UseGroups = value;
            }
            
        }

        public GTSolidWorksVersion Version
        {
            get
            {
                return aspSwxProject.Version;
            } /* end get */
            
            set
            {
                aspSwxProject.Version = value;
            }
            
        }

        /// <summary>
        /// UseExternStart, SyncBeforeProjectStart and FilterLang are nullable, and null is handed
        /// to the aspect as is, so a missing value stays null rather than becoming zero.
        /// </summary>
        public int? UseExternStart
        {
            get
            {
                return aspSwxProject.UseExternStart;
            } /* end get */
            
            set
            {
                aspSwxProject.UseExternStart = value;
            }
            
        }

        public string StartupFolder
        {
            get
            {
                return aspSwxProject.StartupFolder;
            } /* end get */
            
            set
            {
                aspSwxProject.StartupFolder = value;
            }
            
        }
        /// <summary>
        /// Soll Projekt zuerst synchronisiert werden, nich wird gestartet
        /// </summary>
        public short? SyncBeforeProjectStart
        {
            get
            {
                return aspSwxProject.SyncBeforeProjectStart;
            } /* end get */
            
            set
            {
                aspSwxProject.SyncBeforeProjectStart = value;
            }
            
        }
        /// <summary>
        /// Dateiname
        /// </summary>
        public string ExternStartCmd
        {
            // The command and its arguments in ExternStartCmdArgs are kept as two separate strings
            // and are not combined or checked here.
            get
            {
                return aspSwxProject.ExternStartCmd;
            } /* end get */
            
            set
            {
                aspSwxProject.ExternStartCmd = value;
            }
            
        }
        /// <summary>
        /// Argumente für die Datei <see cref="ExternStartCmd"/>
        /// </summary>
        public string ExternStartCmdArgs
        {
            get
            {
                return aspSwxProject.ExternStartCmdArgs;
            } /* end get */
            
            set
            {
                aspSwxProject.ExternStartCmdArgs = value;
            }
            
        }

        public string DisplayName
        {
            get
            {
                return aspSwxProject.DisplayName;
            } /* end get */
            
            set
            {
                aspSwxProject.DisplayName = value;
            }
            
        }

        public string Comment
        {
            get
            {
                return aspSwxProject.Comment;
            } /* end get */
            
            set
            {
                aspSwxProject.Comment = value;
            }
            
        }

        public string DataDir
        {
            get
            {
                return aspSwxProject.DataDir;
            } /* end get */
            
            set
            {
                aspSwxProject.DataDir = value;
            }
            
        }

        public GTSolidWorksLang Lang
        {
            get
            {
                return aspSwxProject.Lang;
            } /* end get */
            
            set
            {
                aspSwxProject.Lang = value;
            }
            
        }

        public short? FilterLang
        {
            get
            {
                return aspSwxProject.FilterLang;
            } /* end get */
            
            set
            {
                aspSwxProject.FilterLang = value;
            }
            
        }

        /// <summary>
        /// SolidWorks-Install-Dir
        /// </summary>
        public string InstallDir
        {
            get
            {
                return aspSwxProject.InstallDir;
            } /* end get */
            
            set
            {
                aspSwxProject.InstallDir = value;
            }
            
        }

        #region ### IGTSwxProject ###
        /// <summary>
        /// Explicit ICloneable implementation, reachable only through an ICloneable reference; the
        /// result comes from the aspect's own Clone, and no new GTTblSolidWorksProject is built
        /// here.
        /// </summary>
        object ICloneable.Clone()
        {
            return ((ICloneable)aspSwxProject).Clone();
        }
        #endregion
        #endregion
    }
}
