-- 标签词汇表 (TagInfo), 建在设置中 TagDbConnectionString 指向的标签数据库里
CREATE TABLE IF NOT EXISTS `se_tags` (
  `wordid` int NOT NULL AUTO_INCREMENT,
  `word` varchar(100) NOT NULL DEFAULT '',
  `wordpy` varchar(100) NOT NULL DEFAULT '',
  `lastbuildtime` int NOT NULL DEFAULT 0,
  PRIMARY KEY (`wordid`)
) DEFAULT CHARSET=utf8mb4;
