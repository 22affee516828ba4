create table statistic_page (ckey varchar(20), dirpath varchar(500), sumdir INT, sumfile INT);
create table path_table_map (dirpath varchar(500), tblname varchar(500));
